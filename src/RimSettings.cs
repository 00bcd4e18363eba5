/*
 * Holds a rim's renderers and texture, and applies a material to a given renderer along with
 * rimTexture, or clears the main texture when rimTexture is unset.
 */
using UnityEngine;

public class RimSettings : MonoBehaviour
{
    public MeshRenderer rimMesh;
    public MeshRenderer rimAltMesh;
    public Texture2D rimTexture;

    public void SetMaterial(MeshRenderer mesh, Material mat)
    {
        if (mesh != null)
        {
            mesh.sharedMaterial = mat; // Applies changes to the whole exemplar
        }

        // Stops here when no renderer was given or when mat was null.
        if (mesh == null || mesh.sharedMaterial == null)
        {
            return;
        }

        if (rimTexture != null)
        {
            // The texture is written into the shared material itself, so every renderer using that
            // material shows it.
            mesh.sharedMaterial.mainTexture = rimTexture;
        }
        else
        {
            // Clearing it keeps a texture set by an earlier rim from staying on the shared
            // material.
            mesh.sharedMaterial.mainTexture = null;
        }
    }
}
