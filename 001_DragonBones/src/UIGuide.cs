/*
 * Declares an empty ViewBase subclass whose constructor does nothing.
 */
using UnityEngine;
using ZJFramework;
using UnityEngine.UI;
using DG.Tweening;

public class UIGuide : ViewBase {


    public UIGuide()
    {
        
    }
    
}
