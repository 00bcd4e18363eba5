// Stand-in for AmplifyColorEffect (Amplify Color post effect): an image effect that can be switched on and off; draws nothing.
using UnityEngine;

public class AmplifyColorEffect : MonoBehaviour
{
}
