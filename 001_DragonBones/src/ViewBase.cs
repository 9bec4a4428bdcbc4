/*
 * Base of every screen that UIManager opens. InitUI keeps the screen's root object in GO, FindGO
 * looks up a child of it by path, and Show and Close turn GO on and off and record the state that
 * UIManager.CloseView reads from ShowState. Destroy is the screen's own teardown, run before UIManager destroys GO.
 */
using UnityEngine;

public class ViewBase
{
    public GameObject GO;
    public string ShowState = string.Empty;

    public virtual void InitUI(GameObject go)
    {
        GO = go;
    }

    public GameObject FindGO(string path)
    {
        return UIUtil.FindGOWithName(GO, path);
    }

    public virtual void Show()
    {
        ShowState = "show";
        GO.SetActive(true);
    }

    public virtual void Close()
    {
        ShowState = "close";
        GO.SetActive(false);
    }

    public virtual void Destroy()
    {
    }
}
