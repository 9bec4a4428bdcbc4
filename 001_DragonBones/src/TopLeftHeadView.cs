/*
 * ViewBase wrapper for the head panel that keeps its TopLeftHeadScript after base setup.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TopleftHeadView : ViewBase {

  public TopLeftHeadScript script;

  public TopleftHeadView() {
  }

  public override void InitUI(GameObject go) {
    base.InitUI(go);
    
    script = go.GetComponent<TopLeftHeadScript>();
  }
}
