/*
 * UI helpers: finding objects by path, parenting a child at its parent's origin with scale one,
 * and setting a graphic's alpha or its colour from 0-255 components.
 */
using UnityEngine;
using UnityEngine.UI;

public static class UIUtil
{
    public static GameObject FindGO(string path)
    {
        return GameObject.Find(path);
    }

    public static void SetParent(this GameObject child, GameObject parent)
    {
        child.transform.SetParent(parent.transform, false);
        child.transform.localPosition = Vector3.zero;
        child.transform.localScale = Vector3.one;
    }

    public static void SetAlpha(this Graphic graphic, float alpha)
    {
        Color color = graphic.color;
        color.a = alpha;
        graphic.color = color;
    }

    /// <summary>
    /// Components run from 0 to 255; the alpha is kept.
    /// </summary>
    public static void SetColor(Graphic graphic, float r, float g, float b)
    {
        graphic.color = new Color(r / 255f, g / 255f, b / 255f, graphic.color.a);
    }

    public static GameObject FindGOWithName(GameObject go, string path)
    {
        Transform found = go.transform.Find(path);
        return found == null ? null : found.gameObject;
    }

    public static T FindComponentWithName<T>(GameObject go, string name) where T : Component
    {
        GameObject found = FindGOWithName(go, name);
        return found == null ? null : found.GetComponent<T>();
    }
}
