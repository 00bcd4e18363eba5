/*
 * Loads avatar textures in three ways: downloading a picture and caching it as PNG bytes in
 * persistent storage, reading cached files back, or fetching one through the Facebook SDK. Loaders
 * are made with Create on their own GameObject. The download coroutine runs there and destroys
 * that GameObject when it ends, so each loader serves one download. LoadFacebookAvatar and
 * LoadLocalTextureByFBID build the same file path from the Facebook id, so a saved avatar is found
 * again by that id.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Object = System.Object;

public class WWWTextureLoader : MonoBehaviour
{
    public Texture2D texture2d;

    public static WWWTextureLoader Create()
    {
        return new GameObject("WWWTextureLoader").AddComponent<WWWTextureLoader>();
    }

    public Texture2D LoadPNG(string path)
    {
        Texture2D tex = null;
        byte[] fileData;

        // ReadAllBytes throws if the file is missing, which is why LoadTextureFromPath checks
        // first.
        fileData = System.IO.File.ReadAllBytes(path);
        tex = new Texture2D(64, 64, TextureFormat.RGB24,false);
        tex.LoadImage(fileData); //..this will auto-resize the texture dimensions.

        // The last texture loaded is also kept in the public field.
        texture2d = tex;
        
        return tex;
    }

    /// <summary>
    /// When this is false, nothing is written to disk, but downloads still pass their texture to
    /// the callback.
    /// </summary>
    private bool _saveImage = true;
    
    System.Collections.IEnumerator LoadImageToLocalStorage(string pathForSave, string url, Action<Texture2D> onSucces = null)
    {
        var www = new WWW(url);
        yield return www;

        if (www.error == null)
        {
            // The bytes are PNG even when the path ends in .jpg. LoadPNG decodes by content, so
            // reading back works.
            // www.texture makes a new texture on each read, so it is read once.
            Texture2D texture = www.texture;
            SaveImageToPath(pathForSave, texture);
            if (onSucces != null) onSucces.Invoke(texture);
        }

        // This runs after success and after error alike, so the loader is gone after one request.
        // After an error the callback is never invoked.
        Destroy(gameObject);
    }

    public void SaveImageToPath(string path, Texture2D image)
    {
        if(_saveImage)
        {
            // Encoding happens outside the try, so only a failed write is caught. It is logged,
            // and the caller still gets the texture.
            var textureBytes = image.EncodeToPNG();
            try
            {
                System.IO.File.WriteAllBytes(path, textureBytes);
            }
            catch
            {
                Debug.Log("Image not saved");
            }
        }
    }

    public Texture2D LoadLocalTextureByFBID(string facebookID)
    {
        return LoadTextureFromPath( string.Format("{0}/{1}.jpg", Application.persistentDataPath, facebookID));
    }

    public Texture2D LoadTextureFromPath(string path)
    {
        if(System.IO.File.Exists(path))
        {
            var cachedTexture = LoadPNG(path);
            if(cachedTexture)
            {
                return cachedTexture;
            }
        }
        // A missing file gives null instead of an exception.
        return null;
    }

    public enum FacebookProfileImageSize
    {
        large,
        normal,
        small,
        square
    }

    public string GetFacebookAvatarUrl(string userid)
    {
        // The large image type is fixed here, and the user id is inserted unchanged.
        return  string.Format( "https://graph.facebook.com/{0}/picture?type=large", userid);
    }

    public void LoadFacebookAvatar(string facebookID, Action<Texture2D> onSucces)
    {
        var filePath = string.Format("{0}/{1}.jpg", Application.persistentDataPath, facebookID);
        var avatarUrl = GetFacebookAvatarUrl(facebookID);
        StartCoroutine(LoadImageToLocalStorage(filePath,  avatarUrl, onSucces));
    }

    public void LoadFBAvatar(string FacebookID, Action<Texture2D> succesCallback)
    {
        // The callback gets the response's texture without the result being checked for an error.
        FB.API(GetPictureURL(FacebookID, 128, 128), HttpMethod.GET, pictureResult =>
        {
            if (succesCallback != null)
                succesCallback.Invoke(pictureResult.Texture);
        });
    }

    private string GetPictureURL(string facebookID, int? width = null, int? height = null, string type = null)
    {
        var query = string.Format("/{0}/picture", facebookID);
        string param = width != null ? "&width=" + width.ToString() : String.Empty;
        param += height != null ? "&height=" + height.ToString() : String.Empty;
        param += type != null ? "&type=" + type : String.Empty;
        // Because redirect=false is always appended, param is never empty, so the suffix is always
        // added. With 128 by 128 and no type, the query ends in
        // picture?g&width=128&height=128&redirect=false.
        param += "&redirect=false";
        if (param != String.Empty) query += "?g" + param;
        return query;
    }

}
