/*
 * Panel shown after every level is cleared. It spawns one to three colour-tinted firework images
 * at random spots about every 0.3 seconds, each removed after half a second, and half a second
 * after opening slides the Fire and Ice images to their marker positions with an elastic ease. The
 * back button destroys the PassAllLevelPanel view through UIManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

/// <summary>
/// 全部pass界面
/// </summary>
public class FireWorksControl : MonoBehaviour
{
    /// <summary>
    /// Time since the last burst; show blocks a new burst until 0.3 seconds pass.
    /// </summary>
    private float _timer = 0;
    private bool show = false;

    private GameObject Fire;
    private GameObject Ice;
    private Vector3 _firePos;
    private Vector3 _icePos;
    private Button _backBtn;

    /// <summary>
    /// Palette from which each firework picks a colour at random.
    /// </summary>
    private Color[] colors;

    void Start()
    {
        Color blue = new Color(0, 252, 255);
        Color pink = new Color(255, 93, 169);
        Color orange = new Color(255, 120, 0);
        Color deep_blue = new Color(5, 107, 202);

        colors = new Color[] { blue, orange, pink, deep_blue };

        _backBtn = transform.Find("BackButton").GetComponent<Button>();
        _backBtn.onClick.AddListener(BackMenu);

        Fire = transform.Find("FireImg").gameObject;
        Ice = transform.Find("IceImg").gameObject;
        // Marker positions are read once here in world space, matching DOMove's world-space
        // target.
        _firePos = transform.Find("FirePos").transform.position;
        _icePos = transform.Find("IcePos").transform.position;

        StartCoroutine(ShowPlayer());
    }

    void Update()
    {
        _timer += Time.deltaTime;
        if (!show)
        {
            // The integer Range excludes its upper bound, giving 1, 2 or 3 fireworks.
            int count = Random.Range(1, 4);
            InitFireWorksPos(count);
            show = true;
        }
        // After a reset, show becomes false and the next frame spawns again, so bursts come
        // roughly 0.3 seconds apart.
        if (_timer > 0.3f)
        {
            _timer = 0;
            show = false;
        }
    }
   
    /// <summary>
    /// 自动产生回数量个烟花
    /// </summary>
    /// <param name="count">Count.</param>
    public void InitFireWorksPos(int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Positions span half the screen width and height in pixels either side of the panel's
            // centre.
            float x = Random.Range(-0.5f * Screen.width, 0.5f * Screen.width);
            float y = Random.Range(-0.5f * Screen.height,  0.5f * Screen.height);
            Vector3 pos = new Vector3(x, y, 0);
            // A uniform scale between 0.5 and 3, with z set to 0.
            float size = Random.Range(0.5f, 3f);
            Vector3 imgWidth =  new Vector3(size, size, 0);
            StartCoroutine(ShowFireWorks(pos,imgWidth));
        }
    }

    private void BackMenu()
    {
        UIManager.Instance.DestroyView("PassAllLevelPanel");
    }


    private IEnumerator ShowFireWorks(Vector3 pos, Vector3 size)
    {
        GameObject fire = ResManager.Instance.LoadPrefab("Fireworks");
        UIUtil.SetParent(fire, gameObject);
        int index = Random.Range(0, colors.Length);
        UIUtil.SetColor(fire.GetComponent<Image>(), colors[index].r, colors[index].g, colors[index].b);
        // Index 1 puts the firework just after the first child, so later siblings such as the back
        // button are drawn over it.
        fire.transform.SetSiblingIndex(1);
        fire.transform.localPosition = pos;
        fire.transform.localScale = size;
        yield return new WaitForSeconds(0.5f);
        Destroy(fire);
    }

    private IEnumerator ShowPlayer()
    {
        yield return new WaitForSeconds(0.5f);
        // Both tweens take 1 second and overshoot before settling on the markers.
        Fire.transform.DOMove(_firePos, 1).SetEase(Ease.OutElastic);
        Ice.transform.DOMove(_icePos, 1).SetEase(Ease.OutElastic);
    }
}
