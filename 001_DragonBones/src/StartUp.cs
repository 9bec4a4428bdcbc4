/*
 * Unity entry component whose Start launches a coroutine that sets the language and a 60 fps
 * target, notifies the SDK, then initializes resources, audio, tables, events, saved users and
 * modules in that order. Each step is yielded, so the next one begins only after the previous one
 * finishes.
 */
using System.Collections;
using UnityEngine;

public class StartUp : MonoBehaviour
{
    private const long CLICK_AGAIN_EXIT_TIME = 30000000;
    private long _btnBackTick;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(InitGame());
    }

    // Update is called once per frame
    void Update()
    {
    }

    IEnumerator InitGame()
    {
        // 先设置语言
        ZJFramework.LangUtil.SetLanguage(Application.systemLanguage);
        Application.targetFrameRate = 60;
        PGSdk.OnStart();
        PGSdk.LogLogin();

        yield return ResManager.Instance.Init();
        yield return AudioManager.Instance.Init();
        yield return TableManager.Instance.Init();
        yield return EventManager.Instance.Init();
        yield return LoginManager.Instance.Init();
        yield return ModuleStartUp.StartUp();

        Debug.Log("加载完成");
    }
}
