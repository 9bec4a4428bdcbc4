/*
 * Runs a level with two heroes. Init must receive both hero objects before LoadLevel, which
 * charges power, reads star thresholds, builds the level prefab, places and resets the heroes and
 * opens the control and guide views. The movement and jump methods go to whichever
 * PlayerController SwitchPlayer picked from GlobalData.curMode. DeadReset and Finish end a run: a
 * death plays an animation and opens a result panel after one second, and a finish saves progress,
 * may show an ad and opens UIPass.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DragonBones;

public class InitGame : MonoBehaviour {
    private GameObject playerFire;
    private GameObject playerWater;
    private Vector3 player1Pos, player2Pos;
    private PlayerController controllerFire;
    private PlayerController controllerWater;
    private PlayerController activeController;
    private GameObject levelContainer;
    private GameObject level;

    public GameObject LevelObj;


    /// <summary>
    /// Set in Awake, so other scripts can reach it only after this object has awakened.
    /// </summary>
    public static InitGame Instance;
    public bool InLastLevel = false;
    public bool SetStone = false;

    /// <summary>
    /// These refer to the same components as controllerFire and controllerWater.
    /// </summary>
    public PlayerController FireJb;
    public PlayerController IceJb;

    // Use this for initialization
    void Awake () {
		Instance = this;
	}

	public void Init(GameObject fire, GameObject ice) {
        playerFire = fire;
        playerWater = ice;

        FireJb = playerFire.GetComponent<PlayerController>();
        IceJb = playerWater.GetComponent<PlayerController>();

        levelContainer = GameObject.Find("LevelContainer");
        player1Pos = playerFire.transform.position;
        player2Pos = playerWater.transform.position;
        controllerFire = FireJb;
        controllerWater = IceJb;
        activeController = controllerFire;
        // Clears the level counters as soon as both heroes are known.
        GlobalData.Reset();
	}

	// Update is called once per frame
	void Update () {
	}

	// 读取关卡
	public void LoadLevel(int index, bool inSelect = false) {
        MineGameControl.Instance.StartRemarkTime();
		SetStone = false;
		GlobalData.ReturnStar = false;
        GlobalData.nowLevel = index;
        GlobalData.GetGold = 0;
        // A level with no time limit entry falls back to level 1's limit only when index is 1 or
        // less. For any other level, the countdown from the previous level stays.
        if (GlobalData.LevelLimitTimeDic.ContainsKey(index))
        {
            MineGameControl.Instance.GameCountDown = GlobalData.LevelLimitTimeDic[index];
        }
        else if ((index - 1) <= 0)
            MineGameControl.Instance.GameCountDown = GlobalData.LevelLimitTimeDic[1];


            MineGameControl.Instance.OverTime = false;
        // Removes the previous level so LevelContainer ends up with only the new one.
        if (this.level != null) {
            Destroy(this.level);
            this.level = null;
        }

        // This check runs before the power charge below, so it sees the power held before
        // spending. The current tick count is recorded only when that power is at or above
        // InitPower.
        if (GlobalData.RemainPower >= GlobalData.InitPower&&index!=1)
        {
            string time = System.DateTime.Now.Ticks.ToString();
            MineGameControl.Instance.MarkConsumePowerTime(time);
            MineGameControl.Instance.MarkTime = long.Parse(time);
        }


        if (index != 1)
        {
            MineGameControl.Instance.ChangePower(GlobalData.ConsumePower);
            // A defeat is counted on entry for a level that is not yet passed or saved and is
            // below ALL_LEVEL. Finish clears this count through InitDefeatCount.
            if (!GlobalData.PassLevelId.Contains(index) && !GlobalData.save.ContainsKey(index)&&index<GlobalData.ALL_LEVEL)
            {
                MineGameControl.Instance.AddDefeatCount();
            }
          
        }

        GlobalData.LevelTotalDiamond.Clear();
        // int.Parse throws if the levelConfig cell is missing or not a number.
        int firstStarValue = int.Parse(TableManager.Instance.GetData("levelConfig", index.ToString(), "FirstStar"));
         int secondStarValue = int.Parse(TableManager.Instance.GetData("levelConfig", index.ToString(), "SecondStar"));
         int totalDiamond = int.Parse(TableManager.Instance.GetData("levelConfig", index.ToString(), "TotalDiamond"));
         

        List<int> diamondList = new List<int>();


        diamondList.Add(firstStarValue);
         diamondList.Add(secondStarValue);
         diamondList.Add(totalDiamond);
         GlobalData.LevelTotalDiamond.Add(index, diamondList);


    

        // 初始化全局
        GlobalData.Reset();
        // The start time is kept in whole seconds, truncated.
        GlobalData.time = (int) Time.time;

        // 加载关卡
        GameObject level = ResManager.Instance.LoadPrefab("Level"+index);
        this.level = level;
        LevelObj = level;
        level.transform.parent = levelContainer.transform;
        playerFire.transform.SetParent(GameObject.Find("Player").transform);
        playerWater.transform.SetParent(GameObject.Find("Player").transform);
        playerFire.transform.position = level.GetComponent<Position>().playerFire;
        playerWater.transform.position = level.GetComponent<Position>().playerWater;
		// An x scale of -1 sets the starting facing of both heroes.
		playerFire.transform.localScale = new Vector3(-1, 1, 1);
		playerWater.transform.localScale = new Vector3(-1, 1, 1);

		Vector3 originFireVec3 = playerFire.transform.localPosition;
		Vector3 originWaterVec3 = playerWater.transform.localPosition;
		// Moves the heroes ZAddCount (0.25) along z from their local spawn depth.
		playerFire.transform.localPosition = new Vector3 (originFireVec3.x, originFireVec3.y, originFireVec3.z + GlobalData.ZAddCount);
		playerWater.transform.localPosition = new Vector3 (originWaterVec3.x, originWaterVec3.y, originWaterVec3.z + GlobalData.ZAddCount);
		controllerFire.Reset();
        controllerWater.Reset();
        playerFire.SetActive(true);
        playerWater.SetActive(true);

        FireJb.InitStatus();
        IceJb.InitStatus();
        FireJb.PlayDj1();
        IceJb.PlayDj1();

        // These coroutines wait until the end of the frame. By then the previous level's deferred
        // Destroy has run, so child 0 of LevelContainer is the new level.
        StartCoroutine(FindDiamond());
        StartCoroutine(FindDoor());
        StartCoroutine(FindWind());

        // Reset has just set curMode to fire, so this selects the fire hero.
        SwitchPlayer();
        UIManager.Instance.OpenView("UIControl");
        // Level 1 always opens the guide: an existing Guide view is reused, otherwise a new one is
        // created. Either way it is moved to the first sibling slot.
        if (index == 1)
        {
            GlobalData.TeachStep = 0;
            if (UIManager.Instance.GetView("Guide") != null)
            {
                UIManager.Instance.OpenView("Guide");
                GuideControl.Instance.InitShowPanel();
                GuideControl.Instance.transform.SetAsFirstSibling();
            }
            else
            {
                UIGuide guide = UIManager.Instance.OpenView("Guide") as UIGuide;
                guide.GO.transform.SetAsFirstSibling();
            }
        }
        if (inSelect)
        {
            MineGameControl.Instance.GameLog("EnterLevelLog", MineGameControl.Instance.GameLogData(PlayGameData.EnterLevelLogDic, "EnterLevelLog", MineGameControl.Instance.EnterLevel("FromSelect")));
        }
        else
            MineGameControl.Instance.GameLog("EnterLevelLog", MineGameControl.Instance.GameLogData(PlayGameData.EnterLevelLogDic, "EnterLevelLog", MineGameControl.Instance.EnterLevel("InLevel")));

    }
    private IEnumerator FindDiamond()
    {
        yield return new WaitForEndOfFrame();
        GameObject scene = GameObject.Find("LevelContainer").transform.GetChild(0).gameObject;
        // Only direct children of the level root are scanned; nested objects are not matched.
        for (int i = 0; i < scene.transform.childCount; i++)
        {
            GameObject child = scene.transform.GetChild(i).gameObject;
            if (child.name.Contains("Diamond"))
            {
                BoxCollider2D bottomCollier = child.GetComponent<BoxCollider2D>();
                Vector3 size = bottomCollier.size;
                // Keeps each diamond collider's width and sets its height to 2.
                bottomCollier.size = new Vector2(size.x, 2);
            }
        }
    }
    private IEnumerator FindDoor()
    {

        yield return new WaitForEndOfFrame();
        GameObject scene = GameObject.Find("LevelContainer").transform.GetChild(0).gameObject;
        print(scene.name);
        for (int i = 0; i < scene.transform.childCount; i++)
        {
            GameObject child = scene.transform.GetChild(i).gameObject;
            if (child.name.Contains("Door"))
            {
                Vector3 pos = child.transform.position;
                // Sets an absolute depth of 20, whatever the door's original z was.
                child.transform.position = new Vector3(pos.x, pos.y, 20);
            }
        }
    }
    private IEnumerator FindWind()
    {
        yield return new WaitForEndOfFrame();
        GameObject scene = GameObject.Find("LevelContainer").transform.GetChild(0).gameObject;
        print(scene.name);
        for (int i = 0; i < scene.transform.childCount; i++)
        {
            GameObject child = scene.transform.GetChild(i).gameObject;
            if (child.name.Contains("WindYellow"))
            {
                Vector3 pos = child.transform.position;
                child.transform.position = new Vector3(pos.x, pos.y, pos.z + GlobalData.ZAddCount);
            }
        }
    }
    // 切换角色
    public  void SwitchPlayer() {
        // Both heroes are stopped first. If curMode is neither mode, the previously active
        // controller stays selected.
        controllerFire.SwitchStop();
        controllerWater.SwitchStop();
        switch (GlobalData.curMode)
        {
            case GlobalData.MODE_FIRE:
			activeController = controllerFire;
                break;
            case GlobalData.MODE_WATER:
			activeController = controllerWater;
              break;
            default:
                break;
        }

        
    }

    // 跳跃
    public void Jump() {
        activeController.BtnJump();
    }

    // 向左
    public void Left() {

        activeController.SetHorizontal(GlobalData.HORIZONTAL_LEFT);
        GlobalData.LeftDown = true;
    }

    public void StopLeft()
    {
        // Releasing either button sets the horizontal input to zero, even if the other button is
        // still held; the two flags track each button separately.
        activeController.SetHorizontal(GlobalData.HORIZONTAL_ZERO);
        GlobalData.LeftDown = false;
    }

    // 向右
    public void Right() {

        activeController.SetHorizontal(GlobalData.HORIZONTAL_RIGHT);
        GlobalData.RightDown = true;
    }
    public void StopRight()
    {
        activeController.SetHorizontal(GlobalData.HORIZONTAL_ZERO);
        GlobalData.RightDown = false;
    }
	// 死亡后重置
	public void DeadReset(GameObject die) {
		die.SetActive (false);
        // Plays the death animation of the fire hero if its object is active, otherwise that of
        // the ice hero.
        if (playerFire.activeSelf)
        {
            StartCoroutine(FireJb.PlayDeadAnim());
        }
        else
            StartCoroutine(IceJb.PlayDeadAnim());
        MineGameControl.Instance.GameLog("DeadLog", MineGameControl.Instance.GameLogData(PlayGameData.DeadLogDic, "DeadLog", MineGameControl.Instance.Dead()));
		PlayDeadAnim(die);
        UIManager.Instance.CloseView("Guide");


    }

	private void PlayDeadAnim(GameObject pos) {
		GameObject prefab = ResManager.Instance.LoadArmature("DieAnim");
		UnityArmatureComponent deadAnimation = prefab.GetComponent<UnityArmatureComponent>();
		deadAnimation.transform.position = pos.transform.position;
		// The DragonBones clip plays once. The animation object is destroyed by whichever panel
		// coroutine runs one second later.
		deadAnimation.animation.Play("newAnimation", 1);
        // Once this level's recorded count reaches DefeatCount (3), the pledge panel opens instead
        // of the normal death panel.
        if (GlobalData.DefeatedCountDic.ContainsKey(GlobalData.nowLevel)&& GlobalData.DefeatedCountDic[GlobalData.nowLevel] >= GlobalData.DefeatCount)
        {
            StartCoroutine(OpenPassLevelPanel(deadAnimation.gameObject));
 
        }
        else
            StartCoroutine(OpenDeadPanel(deadAnimation.gameObject));
	}

	private IEnumerator OpenDeadPanel(GameObject anim) {
		yield return new WaitForSeconds (1);
		UIManager.Instance.OpenView ("UIDead");
		Destroy (anim);
	}
    private IEnumerator OpenPassLevelPanel(GameObject anim)
    {
        yield return new WaitForSeconds(1);
        UIManager.Instance.OpenView("PledgeStarPanel");
        Destroy(anim);
    }

    // 通关后
    public void Finish() {
        GlobalData.Pass = true;
        MineGameControl.Instance.InitDefeatCount();
        if (UIManager.Instance.GetView("Guide") != null)
        {
            UIManager.Instance.DestroyView("Guide");
            UIControlView.Instance.stopBtn.gameObject.SetActive(true);
            GlobalData.OpenGuide = false;
            GlobalData.TeachStep = 0;
        }
        // Finishing a level listed in PassLevelId removes it through RemovePassLevel and sets
        // ReturnStar.
        if (GlobalData.PassLevelId.Contains(GlobalData.nowLevel))
        {
            MineGameControl.Instance.RemovePassLevel();
            GlobalData.ReturnStar = true;
        }
        ZJFramework.StorageUtil.SetInt(GlobalData.NEW_HAND_FINISH, 1);
        // Called without pass, so a finish always saves at least one star.
        GlobalData.Save();
        MineGameControl.Instance.GameLog("PassLevelLog", MineGameControl.Instance.GameLogData(PlayGameData.PassLevelLogDic, "PassLevelLog", MineGameControl.Instance.PassLevel()));
        FireJb.Indoor = false;
        IceJb.Indoor = false;
        GlobalData.newFinish = true;
        print("当前是："+GlobalData.nowLevel);
        // An interstitial ad is shown only from level 11 onward, when one is loaded and no-ad has
        // not been bought. UIPass then opens after 1.5 seconds instead of at once.
        if (GlobalData.nowLevel >= GlobalData.StartWatchAdLevel && PGSdk.IsAdLoaded(PGSdkAdsType.Interstitial)&&!GlobalData.PayForNoAD)
        {
            MineGameControl.Instance.AfterWatchAd(PGSdkAdsType.Interstitial, () => { });
            DelayEventManager.Instance.DoSomeThing(1.5f, OpenPassPanel);
        }
        else
        OpenPassPanel();
    }

    private void OpenPassPanel()
    {
        // Updates the level select screen only if it is open, then opens UIPass.
        if (UIManager.Instance.GetView("UISelectLevel") != null)
        {
            SelectLevelView.Instance.PassLevel();
        }
        UIManager.Instance.OpenView("UIPass");
      
    }

   
    // 隐藏角色
    public void HidePlayer() {
        // Only the animation objects are hidden; the hero objects and their controllers stay
        // active.
        FireJb.aniObj.SetActive(false);
        IceJb.aniObj.SetActive(false);
    }
}
