/*
 * Singleton that opens, hides, destroys and backs out of screens registered in UIData. OpenView
 * instantiates a prefab under /UI/<layer> on first use, stretches it over its parent, wraps it in
 * a view object and caches it by name, and later opens reuse that cached object. Closing moves the
 * object far off screen and the view turns it off, while destroying tears it down and drops the
 * cache entry. CloseLastView carries out the back action, trying the SDK layer before the topmost
 * game screen.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI管理器
/// </summary>
public class UIManager
{
    private static readonly UIManager _instance = new UIManager();
    private Dictionary<string, ViewBase> _dicView = new Dictionary<string, ViewBase>();
    /// <summary>
    /// Back的时候不关闭的界面，这个界面需要自己关闭
    /// </summary>
    public string DontCloseView = string.Empty;

    private UIManager()
    {
    }

    public static UIManager Instance
    {
        get
        {
            return _instance;
        }
    }

    private GameObject GetUIGO(string name)
    {
        return GameObject.Find("/UI/" + name);
    }

    public ViewBase GetView(string name)
    {
        ViewBase ret = null;
        if (_dicView.ContainsKey(name))
        {
            ret = _dicView[name];
        }
        return ret;
    }


    public ViewBase OpenView(string name)
    {
        UIData data = UIData.GetData(name);
        if (data == null)
        {
            DebugUtil.LogError("UIData没有界面配置: " + name);
            return null;
        }
        ViewBase view = GetView(name);
        GameObject prefab = null;
        if (view != null)
        {
            prefab = view.GO;
        }
        // A cached view is reused by moving it back to the origin, which undoes the off-screen
        // offset set by CloseView.
        if (prefab != null)
        {
            prefab.transform.localPosition = Vector3.zero;
        }
        else
        {
            GameObject parent = UIUtil.FindGO("/UI/" + data.layerName);
            // The prefab is loaded by the view name itself; data.prefabName is not read here.
            prefab = ResManager.Instance.LoadPrefab(name);
            prefab.name = name;
            UIUtil.SetParent(prefab, parent);

            RectTransform rt = prefab.GetComponent<RectTransform>();
            // Zero inset and size on all four edges, followed by full-range anchors, make the
            // screen fill its layer parent exactly.
            rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, 0, 0);
            rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, 0);
            rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, 0, 0);
            rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, 0);

            rt.anchorMin = new Vector2(0, 0);
            rt.anchorMax = new Vector2(1, 1);

            // If the delegate gives null, the prefab is still shown but not cached, so every later
            // open instantiates another copy.
            view = data.CreateView();
            if (view != null)
            {
                view.InitUI(prefab);
                _dicView[name] = view;
            }
            prefab.SetActive(true);
        }
        if (view != null)
        {
            view.Show();
        }
        return view;
    }

    /// <summary>
    /// 移除界面
    /// </summary>
    /// <param name="name">名字</param>
    public bool CloseView(string name)
    {
        bool ret = false;
        ViewBase view = GetView(name);
        // Views whose ShowState is already "close" are skipped and report false.
        if (view != null && view.ShowState != "close")
        {
            // The object is moved far away and the view's Close turns it off; OpenView moves it back
            // to the origin.
            view.GO.transform.localPosition = new Vector3(5000, 5000, 5000);
            view.Close();
            ret = true;
        }
        return ret;
    }

    /// <summary>
    /// 移除界面
    /// </summary>
    /// <param name="name">名字</param>
    public bool DestroyView(string name)
    {
        bool ret = false;
        ViewBase view = GetView(name);
        if (view != null)
        {
            // The view's own teardown runs before its GameObject is destroyed and its cache entry
            // removed; unknown names return false.
            view.Destroy();
            GameObject.Destroy(view.GO);
            _dicView.Remove(name);
            ret = true;
        }
        return ret;
    }

    /// <summary>
    /// Returns true once one thing was closed. On the SDK layer it acts only on the toplefthead
    /// screen, resetting a nonzero login mode to 0, and when that happens the game layer is left
    /// untouched.
    /// </summary>
    public bool CloseLastView(bool isDestroy)
    {
        bool isClosed = false;
        // 优先关闭SDK UI
        GameObject sdkUI = GameObject.Find("/UI/SDK");
        string sName = string.Empty;
        if (sdkUI != null)
        {
            // Children are walked from last to first, so the frontmost sibling is tried first.
            for (int i = sdkUI.transform.childCount - 1; i >= 0; i--)
            {
                sName = sdkUI.transform.GetChild(i).name;
                if (sName == UIName.TopleftHead)
                {
                    TopLeftHeadScript tls = (GetView(sName) as TopleftHeadView).script;
                    if (tls.GetLoginMode() != 0)
                    {
                        tls.SetLoginMode(0);
                        isClosed = true;
                        break;
                    }
                }
            }
            if(isClosed)
                return isClosed;
        }

        // 再次关闭游戏UI
        GameObject gameUI = GameObject.Find("/UI/GAME");
        string gName = string.Empty;
        if (gameUI != null)
        {
            for (int i = gameUI.transform.childCount - 1; i >= 0; i--)
            {
                gName = gameUI.transform.GetChild(i).name;
                // The screen named in DontCloseView is always passed over, and the loop stops at
                // the first screen that really closes; with isDestroy false, a top screen already
                // in the close state returns false, so the one beneath it is closed instead.
                if (gName != DontCloseView)
                {
                    if (isDestroy)
                        isClosed = DestroyView(gName);
                    else
                        isClosed = CloseView(gName);
                    if (isClosed)
                        break;
                }
            }
        }

        return isClosed;
    }
}
