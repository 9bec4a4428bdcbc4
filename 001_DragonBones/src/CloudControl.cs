/*
 * Background scenery: Start finds the three cloud layers and their InitPos markers, then loads the
 * ground, sky and cloud sprites through ResManager. Every frame the three inspector-set cloud
 * arrays drift left at their own speeds, and any cloud past its layer's left limit jumps back to
 * that layer's InitPos. Big clouds return exactly to the marker, while normal and small clouds get
 * a random height within a fixed band. Because the markers' positions are read each frame, moving
 * a marker changes where clouds respawn.
 */
using UnityEngine;
public class CloudControl : MonoBehaviour
{

    private Transform Big;
    private Transform Normal;
    private Transform Small;
    private GameObject BigCloudObj;
    private GameObject NormalCloudObj;
    private GameObject SmallCloudObj;
    /// <summary>
    /// Clouds that move are the ones listed here, not the layer's children.
    /// </summary>
    public GameObject[] BigCloud;
    public GameObject[] NormalCloud;
    public GameObject[] SmallCloud;
    private enum Cloud
    {
        Big,
        Normal,
        Small,
    }

    // Use this for initialization
    void Start()
    {
        BigCloudObj = transform.Find("BigCloud").gameObject;
        NormalCloudObj = transform.Find("NormalCloud").gameObject;
        SmallCloudObj = transform.Find("SmallCloud").gameObject;

        // InitPos gives the respawn point for each layer.
        Big = transform.Find("BigCloud/InitPos");
        Normal = transform.Find("NormalCloud/InitPos");
        Small = transform.Find("SmallCloud/InitPos");

        Init();
    }

    private void Init()
    {
        GetComponent<SpriteRenderer>().sprite = ResManager.Instance.LoadSprite("BgGround", true);
        GameObject Sky = transform.Find("Sky").gameObject;
        Sky.GetComponent<SpriteRenderer>().sprite = ResManager.Instance.LoadSprite("BgSky", true);
        // Only children whose names contain Cloud get a sprite, so the InitPos marker is skipped.
        int count = BigCloudObj.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            GameObject Cloud = BigCloudObj.transform.GetChild(i).gameObject;
            if (Cloud.name.Contains("Cloud"))
            {
                Cloud.GetComponent<SpriteRenderer>().sprite = ResManager.Instance.LoadSprite("BigCloud", true);
            }
        }
        count = NormalCloudObj.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            GameObject Cloud = NormalCloudObj.transform.GetChild(i).gameObject;
            if (Cloud.name.Contains("Cloud"))
            {
                Cloud.GetComponent<SpriteRenderer>().sprite = ResManager.Instance.LoadSprite("NormalCloud", true);
            }
        }
        count = SmallCloudObj.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            GameObject Cloud = SmallCloudObj.transform.GetChild(i).gameObject;
            if (Cloud.name.Contains("Cloud"))
            {
                Cloud.GetComponent<SpriteRenderer>().sprite = ResManager.Instance.LoadSprite("SmallCloud", true);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Big clouds move at 0.15 units a second and wrap past x -19.17.
        CloudMove(BigCloud, 0.15f, -19.17f, Big.localPosition, Cloud.Big);
        // Normal clouds, the fastest at 0.3 units a second, cover 3 units in 10 seconds.
        CloudMove(NormalCloud, 0.3f, -17f, Normal.localPosition, Cloud.Normal);
        CloudMove(SmallCloud, 0.2f, -13f,  Small.localPosition, Cloud.Small);
    }

    /// <summary>
    /// 云层滑动
    /// </summary>
    /// <param name="cloud">云</param>
    /// <param name="speed">速度</param>
    /// <param name="endPos">溢出坐标</param>
    /// <param name="initPos">初始坐标</param>
    /// <param name="type">类型</param>
    private void CloudMove(GameObject[] cloud, float speed, float endPos, Vector3 initPos, Cloud type)
    {
        for (int i = 0; i < cloud.Length; i++)
        {
            // Translate moves in the cloud's own axes, so a rotated cloud drifts along its rotated
            // left.
            cloud[i].transform.Translate(Vector3.left * Time.deltaTime * speed);
            // The test and the reset both use localPosition, so the cloud lands on the marker only
            // when it shares the marker's parent.
            if (cloud[i].transform.localPosition.x < endPos)
            {
                switch (type)
                {
                    case Cloud.Big:
                        // Big clouds keep the marker's full position, including z.
                        cloud[i].transform.localPosition = initPos;
                        break;
                    case Cloud.Normal:
                        // The two-argument Vector3 sets z to 0 for normal and small clouds.
                        cloud[i].transform.localPosition = new Vector3(initPos.x, Random.Range(7.4f, 8.7f));
                        break;
                    case Cloud.Small:
                        cloud[i].transform.localPosition = new Vector3(initPos.x, Random.Range(6.21f, 7.37f));
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
