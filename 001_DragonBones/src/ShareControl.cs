/*
 * Fills in a share card. Start collects the star images under StarsParent, and GetSharePanel
 * writes the level into the localized "NowLevel" format, turns on the first starCount stars and
 * shows both diamond counts. Stars are only ever activated, so stars turned on by an earlier call
 * stay on, and starCount must not exceed the number of star children.
 */
using UnityEngine;
using UnityEngine.UI;
using ZJFramework;
using System.Collections.Generic;

public class ShareControl : MonoBehaviour
{
    public static ShareControl Instance;

    Text Title;
    Text IceDiamond;
    Text FireDiamond;
    List<GameObject> Stars;
    Transform StarsParent;

    void Start()
    {
        Instance = this;
        Stars = new List<GameObject>();
        Title = transform.Find("ShareContent/LevelCount").GetComponent<Text>();
        StarsParent = transform.Find("ShareContent/LevelCount/Star");
        IceDiamond = transform.Find("ShareContent/DiamondNormal/ImageW/WaterText").GetComponent<Text>();
        FireDiamond = transform.Find("ShareContent/DiamondNormal/ImageF/FireText").GetComponent<Text>();

        for(int i=0;i < StarsParent.childCount;i++)
        {
            Stars.Add(StarsParent.GetChild(i).gameObject);
        }
    }

    void Update()
    {

    }

    public void GetSharePanel(int level,int starCount,int iceDiamond,int fireDiamond)
    {
        Title.text = string.Format(LangUtil.GetText("NowLevel"), level);
        for(int i = 0;i<starCount;i++)
        {
            Stars[i].SetActive(true);
        }
        IceDiamond.text = iceDiamond.ToString();
        FireDiamond.text = fireDiamond.ToString();
    }
}
