/*
 * Describes one screen: its registry name, the prefab to instantiate and the layer it is placed
 * under. Entries live in the static allData map, which UIManager.OpenView reads through GetData.
 * CreateView builds the script object through the shared createViewDelegate, passing viewName, and
 * gives null until that delegate is assigned.
 */
using System.Collections.Generic;

/// <summary>
/// 界面数据
/// </summary>
public class UIData
{
    public delegate ViewBase CreateViewDelegate(string name);

    public static CreateViewDelegate createViewDelegate = null;
    public static Dictionary<string, UIData> allData = new Dictionary<string, UIData>();

    public UIData()
    {

    }

    public UIData(string viewName, string prefabName = "", string layerName = UILayer.GAME)
    {
        this.viewName = viewName;
        this.prefabName = prefabName;
        this.layerName = layerName;

        // A null or empty prefab name falls back to the view name, e.g. new UIData("shop") gives
        // prefab "shop".
        if (string.IsNullOrEmpty(this.prefabName))
        {
            this.prefabName = this.viewName;
        }
    }

    /// <summary>
    /// 管理器里的名字
    /// </summary>
    public string viewName { get; set; }

    /// <summary>
    /// 预制件名字，一般同界面名一样 
    /// </summary>
    public string prefabName { get; set; }

    /// <summary>
    /// 层名字，主要分为游戏和SDK，一般用GAME
    /// </summary>
    public string layerName { get; set; }

    public static UIData GetData(string name)
    {
        UIData ret = null;
        if (allData.ContainsKey(name))
        {
            ret = allData[name];
        }
        return ret;
    }

    public ViewBase CreateView()
    {
        ViewBase ret = null;
        if (createViewDelegate != null)
        {
            ret = createViewDelegate(viewName);
        }
        return ret;
    }
}
