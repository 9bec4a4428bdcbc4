/*
 * Makes what a share sends: the game's address when the game itself is shared, else a picture of
 * the SharePanel prefab filled with the level's stars and diamonds, captured into
 * persistentDataPath. The picture is taken once the panel has started, a frame later.
 */
using System.Collections;
using System.IO;
using UnityEngine;

public class ShareView : MonoBehaviour
{
    private static ShareView _instance;

    public static ShareView instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("ShareView").AddComponent<ShareView>();
            }
            return _instance;
        }
    }

    public string GenShareScreen(string level, GameObject center, ShareTextType type, string shareUrl, int star, int ice, int fire, bool shareGame)
    {
        if (shareGame)
        {
            return shareUrl;
        }
        string path = Path.Combine(Application.persistentDataPath, "share.png");
        StartCoroutine(CapturePanel(path, star, ice, fire));
        return path;
    }

    private IEnumerator CapturePanel(string path, int star, int ice, int fire)
    {
        GameObject panel = ResManager.Instance.LoadPrefab("SharePanel");
        UIUtil.SetParent(panel, gameObject);
        yield return null;
        panel.GetComponent<ShareControl>().GetSharePanel(GlobalData.nowLevel, star, ice, fire);
        yield return new WaitForEndOfFrame();
        ScreenCapture.CaptureScreenshot(path);
        Destroy(panel);
    }
}
