/*
 * Base for views that redraw when UIManager raises AnyChanged. Subclasses override UpdateView,
 * which stays subscribed from Start until OnDestroy.
 */
using UnityEngine;

public class BaseView : MonoBehaviour
{
    private  void Start()
    {
        UIManager.ins.AnyChanged += UpdateView;
    }

    void OnDestroy()
    {
        UIManager.ins.AnyChanged -= UpdateView;
    }
    virtual public void UpdateView()
    {
       
    }
}
