/*
 * Loads a picture through WWW in a coroutine and sets it on an Image; a failed load leaves the
 * image as it is.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AsyncImageDownload : MonoBehaviour
{
    private static AsyncImageDownload _instance;

    public static AsyncImageDownload GetInstance()
    {
        if (_instance == null)
        {
            _instance = new GameObject("AsyncImageDownload").AddComponent<AsyncImageDownload>();
        }
        return _instance;
    }

    public void SetAsyncImage(string url, Image image)
    {
        StartCoroutine(LoadImage(url, image));
    }

    private IEnumerator LoadImage(string url, Image image)
    {
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error) && image != null)
        {
            Texture2D texture = www.texture;
            image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
    }
}
