/*
 * Component whose Start and Update methods are empty.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class VirtualGoods : MonoBehaviour
{
    private void Start()
    {
        
    }
    
    private void Update()
    {
        
    }
}
