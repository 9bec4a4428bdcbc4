/*
 * MonoBehaviour singleton that loads six named asset bundles from the streaming assets path and
 * hands out their assets by name. Instance adds the component to the root object "/StartUp" on
 * first access. Init is a coroutine that loads the bundles one after another. It must finish
 * before any Load call, because LoadFromAB reads the bundle dictionary directly.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using ZJFramework;

public class ResManager : MonoBehaviour {

  private static ResManager _instance;

  static ResManager() {
  }

  private string SPRITE = "sprite.normal";
  private string TEXT = "text.normal";
  private string ANIM = "anim.normal";
  private string PREFAB = "prefab.normal";
  private string SOUND = "sound.normal";
  private string ARMATURE = "armature.normal";
  private Dictionary<string, AssetBundle> _data = new Dictionary<string, AssetBundle>();

  private ResManager() {
  }

  public static ResManager Instance {
    get {
      if (_instance == null) {
        GameObject g = GameObject.Find("/StartUp");
        _instance = g.AddComponent<ResManager>();
      }

      return _instance;
    }
  }

  /// <summary>
  /// Run it with StartCoroutine or yield it from another coroutine; each bundle finishes loading
  /// before the next starts.
  /// </summary>
  public IEnumerator Init() {
    yield return LoadABAsync(SPRITE);
    yield return LoadABAsync(TEXT);
    yield return LoadABAsync(ANIM);
    yield return LoadABAsync(PREFAB);
    yield return LoadABAsync(SOUND);
    yield return LoadABAsync(ARMATURE);
    yield return null;
  }

  public GameObject LoadPrefab(string assetName) {
    Object resObj = LoadFromAB(PREFAB, assetName);
    // Returns a new instance rather than the bundle's asset; the caller owns it.
    return Object.Instantiate(resObj as GameObject);
  }

  public GameObject LoadArmature(string assetName) {
    Object resObj = LoadFromAB(ARMATURE, assetName);
    return Object.Instantiate(resObj as GameObject);
  }

  public Image LoadImage(string spriteName) {
    GameObject go = new GameObject(spriteName);
    go.layer = LayerMask.NameToLayer("UI");
    go.transform.localScale = Vector3.one;
    Image r = go.AddComponent<Image>();
    r.sprite = LoadSprite(spriteName);
    // The image takes the sprite's own pixel size and has no parent; the caller places it in the
    // hierarchy.
    r.SetNativeSize();

    return r;
  }

  public Sprite LoadSprite(string assetName, bool isScene = false) {
    return LoadFromAB(SPRITE, assetName) as Sprite;
  }

  public Sprite LoadSpriteByLang(string spriteName) {
    return LoadSprite(LangUtil.GetResName(spriteName));
  }

  public RuntimeAnimatorController LoadAnim(string assetName) {
    return LoadFromAB(ANIM, assetName) as RuntimeAnimatorController;
  }

  public TextAsset LoadText(string assetName) {
    return LoadFromAB(TEXT, assetName) as TextAsset;
  }

  public AudioClip LoadSound(string assetName) {
    return LoadFromAB(SOUND, assetName) as AudioClip;
  }

  public IEnumerator LoadABAsync(string abName) {
    string path = Config.PATH_STREAMINGASSETS + "/" + abName;

    // Bundles already cached are skipped, so repeated calls for the same name load it only once.
    if (!_data.ContainsKey(abName)) {
      AssetBundle bundle = null;
      // Android loads through WWW and other platforms through AssetBundle.LoadFromFileAsync; both
      // are awaited by yielding the request.
      if (Application.platform == RuntimePlatform.Android) {
        Debug.Log("www加载");
        var www = new WWW(path);
        yield return www;
        if (www.isDone) {
          bundle = www.assetBundle;
        }
      } else {
        Debug.Log("ab加载");
        var ass = AssetBundle.LoadFromFileAsync(path);
        yield return ass;
        if (ass.isDone) {
          bundle = ass.assetBundle;
        }
      }
      Debug.Log("after load assetsBundle 1111" + abName);
      // A failed load only logs and leaves no entry, so a later LoadFromAB for that bundle throws
      // KeyNotFoundException.
      if (bundle != null) {
        _data[abName] = bundle;
      } else {
        Debug.LogError("asset bundle not loaded: " + path);
      }
    }
  }

  public Object LoadFromAB(string abName, string assetName) {
    return _data[abName].LoadAsset(assetName);
  }

  public object LoadRes(string name) {
    return Resources.Load(name);
  }
}
