/*
 * Ends a level once both characters stand in their doors. Start sets the static Instance and finds
 * the DoorFire and DoorWater children with their triggers. Update adds up time while both triggers
 * report Done and hides the stop button. Once more than one second has built up, PassLevel plays a
 * light animation at each door and hides the players. After a DelayEventManager delay of 2, it
 * removes the lights, finishes the level and shows the stop button again.
 */
using DragonBones;
using UnityEngine;

public class DoorControl : MonoBehaviour
{
    public static DoorControl Instance;
    private GameObject FireDoor, IceDoor;
    private DoorTrigger fireTrigger, iceTrigger;
    private bool OpenDoor;
    public float Timer;
    public int ReviveTimes;

    // Use this for initialization
    void Start()
    {
        Instance = this;
        OpenDoor = true;
        FireDoor = transform.Find("DoorFire").gameObject;
        IceDoor = transform.Find("DoorWater").gameObject;
        fireTrigger = FireDoor.GetComponent<DoorTrigger>();
        iceTrigger = IceDoor.GetComponent<DoorTrigger>();
    }

    // Update is called once per frame
    void Update()
    {
        if (fireTrigger.Done && iceTrigger.Done && OpenDoor)
        {
            // A player leaving a door resets Timer in DoorTrigger, so only an unbroken second in
            // both doors counts.
            Timer += Time.deltaTime;
            UIControlView.Instance.stopBtn.gameObject.SetActive(false);
            if (Timer > 1f)
                PassLevel();
        }
    }

    void PassLevel()
    {
        UnityArmatureComponent Fire = ResManager.Instance.LoadArmature("Light").GetComponent<UnityArmatureComponent>();
        UnityArmatureComponent Ice = ResManager.Instance.LoadArmature("Light").GetComponent<UnityArmatureComponent>();
        Fire.transform.position = FireDoor.transform.position;
        Ice.transform.position = IceDoor.transform.position;
        Fire.animation.Play("newAnimation", 1);
        Ice.animation.Play("newAnimation", 1);
        InitGame.Instance.HidePlayer();
        DelayEventManager.Instance.DoSomeThing(2, () =>
        {
            Destroy(Fire.gameObject);
            Destroy(Ice.gameObject);
            InitGame.Instance.Finish();
            UIControlView.Instance.stopBtn.gameObject.SetActive(true);
        });
        // Cleared right after scheduling, so PassLevel runs once per level even though Update
        // keeps checking.
        OpenDoor = false;
    }
}
