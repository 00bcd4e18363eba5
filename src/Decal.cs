using UnityEngine;

/// <summary>
/// A decal drawn on a car: a child of CarSettings.decalsContent placed by its DecalData. The
/// mirror copy sits on the other side of the car (x negated).
/// </summary>
public class Decal : MonoBehaviour
{
    public DecalData data;
    public Sprite sprite;
    public Color color = Color.white;
    public bool isMirror;

    public void Init(DecalData decalData, Sprite decalSprite, bool mirror)
    {
        data = decalData;
        sprite = decalSprite;
        isMirror = mirror;
        UpdateView();
    }

    /// <summary>
    /// Places the decal and takes its colour from the data again.
    /// </summary>
    public void UpdateView()
    {
        if (data == null)
        {
            return;
        }

        Vector3 position = data.position;
        Vector3 rotation = data.rotation;
        if (isMirror)
        {
            position.x = -position.x;
            rotation.y = -rotation.y;
            rotation.z = -rotation.z;
        }

        transform.localPosition = position;
        transform.localEulerAngles = rotation;
        transform.localScale = data.scale;
        SetColor(data.color);
    }

    public void SetColor(Color newColor)
    {
        color = newColor;
    }
}
