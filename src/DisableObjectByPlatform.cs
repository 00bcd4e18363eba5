using UnityEngine;

public class DisableObjectByPlatform : MonoBehaviour
{
    public bool disableIfAndroid;
    public bool disableIfIos;

    // Start is called before the first frame update
    void Start()
    {
        if ((disableIfAndroid && Application.platform == RuntimePlatform.Android) ||
            (disableIfIos && Application.platform == RuntimePlatform.IPhonePlayer))
            gameObject.SetActive(false);
    }
}
