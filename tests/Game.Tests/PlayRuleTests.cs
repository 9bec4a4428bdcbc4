// Rules the play jobs rest on, through the game's classes in the booted game: stars and bar,
// the countdown, the doors, defeats, and the lever, plate, fan and platform mechanisms.
using StubHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayRuleTests
{
    /// <summary>
    /// Parents the object without keeping its world position, then sets the world position, so the
    /// object ends where asked whatever its parent is.
    /// </summary>
    static GameObject Make(string name, Vector3 position, GameObject parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.position = position;
        return go;
    }

    /// <summary>
    /// A body with a box collider and no gravity, so only the mechanisms move it; the tests below
    /// tag it "Player" for the plate and platform and "Untagged" for the fan.
    /// </summary>
    static Rigidbody2D Body(string tag, Vector3 position)
    {
        var go = Make("Body", position);
        go.tag = tag;
        go.AddComponent<BoxCollider2D>();
        var body = go.AddComponent<Rigidbody2D>();
        body.gravityScale = 0;
        return body;
    }

    /// <summary>
    /// Each Host.Frame call advances the booted game one frame; the door and mechanism tests
    /// measure holds and travel in these frame counts.
    /// </summary>
    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Host.Frame();
    }

    /// <summary>
    /// Boots once, drops the level's saved record so it loads as unpassed, and runs two frames so
    /// the level's objects have started before the view is used.
    /// </summary>
    static UIControlView InLevel(int level)
    {
        Support.Boot();
        GlobalData.save.Remove(level);
        InitGame.Instance.LoadLevel(level);
        Frames(2);
        return UIControlView.Instance;
    }

    [Fact]
    public void EachDiamondLightsAtMostOneStarAndFillsTheBarToItsThreshold()
    {
        var view = InLevel(3);
        var bar = view.FindGO("StarCount/StarBg/Line").GetComponent<Image>();

        // The bar steps by about 0.333 a diamond, checked to three decimals: one diamond gives one
        // star and 0.333, the second gives 0.666, and the star at index 1 turns white.
        view.ChangeDiamondCount(1, 0);
        Assert.Equal(1, GlobalData.LevelStar);
        Assert.Equal(0.333f, bar.fillAmount, 3);
        view.ChangeDiamondCount(1, 1);
        Assert.Equal(0.666f, bar.fillAmount, 3);
        Assert.Equal(Color.white, view.Starts[1].color);

        // With OverTime on, a third call raises LevelStar to 2 but leaves the star at index 2
        // unlit; OverTime is put back because MineGameControl is shared by every test in the
        // process.
        MineGameControl.Instance.OverTime = true;
        view.ChangeDiamondCount(2, 1);
        Assert.Equal(2, GlobalData.LevelStar);
        Assert.NotEqual(Color.white, view.Starts[2].color);
        MineGameControl.Instance.OverTime = false;
    }

    [Fact]
    public void TheTimerTurnsRedAtThreeSecondsAndTheThirdStarIsLostAtZero()
    {
        var view = InLevel(3);
        var game = MineGameControl.Instance;
        // Three stars are set by hand so the loss at zero shows as a drop to 2.
        GlobalData.LevelStar = 3;
        // 2.5 seconds left is under the three-second mark, so the text turns red and reads 00:02
        // while all three stars stay.
        game.GameCountDown = 2.5f;
        game.CountDownVoid();
        Assert.Equal(Color.red, view.CountDown.color);
        Assert.Equal("00:02", view.CountDown.text);
        Assert.Equal(3, GlobalData.LevelStar);

        // A last tick from 0.01 seconds ends the countdown: OverTime turns on, StartCountDown
        // turns off and the third star is lost.
        game.GameCountDown = 0.01f;
        game.CountDownVoid();
        Assert.True(game.OverTime);
        Assert.False(game.StartCountDown);
        Assert.Equal(2, GlobalData.LevelStar);
    }

    [Fact]
    public void TheLevelEndsOnlyAfterBothDoorsAreHeldForASecond()
    {
        InLevel(3);
        var level = InitGame.Instance.LevelObj;
        var fire = level.transform.Find("DoorFire").GetComponent<DoorTrigger>();
        var water = level.transform.Find("DoorWater").GetComponent<DoorTrigger>();

        // One door alone for 90 frames does not end the level.
        fire.Done = true;
        Frames(90);
        Assert.Null(GameObject.Find("Light(Clone)"));
        // With both doors done, the Light clone is still absent after 50 frames and present by 70;
        // 130 frames later the level is passed and UIPass is shown.
        water.Done = true;
        Frames(50);
        Assert.Null(GameObject.Find("Light(Clone)"));
        Frames(20);
        Assert.NotNull(GameObject.Find("Light(Clone)"));
        Frames(130);
        Assert.True(GlobalData.Pass);
        Assert.Equal("show", UIManager.Instance.GetView("UIPass").ShowState);
        // UIPass is closed so later tests in the same booted game start without it.
        UIManager.Instance.CloseView("UIPass");
    }

    [Fact]
    public void EnteringAnUnpassedLevelCountsADefeatAndInitDefeatCountClearsIt()
    {
        // A count of 1 is set first; InLevel removes level 5's save, so entering the level counts
        // a defeat and raises the count to 2.
        GlobalData.DefeatedCountDic[5] = 1;
        InLevel(5);
        Assert.Equal(2, GlobalData.DefeatedCountDic[5]);
        MineGameControl.Instance.InitDefeatCount();
        Assert.Equal(0, GlobalData.DefeatedCountDic[5]);
    }

    /// <summary>
    /// A trigger fan turned 90 degrees with a child "feng", which the lever test reads as the fan's
    /// on-off state.
    /// </summary>
    static WindTrigger Fan(Vector3 position)
    {
        var fan = Make("Fan", position);
        Make("feng", position, fan);
        fan.transform.rotation = Quaternion.Euler(0, 0, 90);
        fan.AddComponent<BoxCollider2D>().isTrigger = true;
        fan.GetComponent<BoxCollider2D>().size = new Vector2(2, 20);
        return fan.AddComponent<WindTrigger>();
    }

    [Fact]
    public void ALeverTurnedFortyFiveDegreesOrMoreSwitchesTheFanOff()
    {
        Support.Boot();
        // Each mechanism test builds at its own x (1000, 2000, 3000, 4000) so its colliders stay
        // apart from other tests' objects in the shared scene.
        var fan = Fan(new Vector3(1000, 0));
        var lever = Make("Lever", new Vector3(1000, 50));
        var control = Make("Control", new Vector3(1000, 50), lever);
        var stick = lever.AddComponent<StickOpenTrigger>();
        stick.open = fan;
        var wind = fan.transform.Find("feng").gameObject;

        // 44 degrees is below the limit, so the fan keeps running after two frames.
        control.transform.rotation = Quaternion.Euler(0, 0, 44);
        Frames(2);
        Assert.True(wind.activeSelf);
        // 315 degrees is 45 degrees the other way and switches the fan off; 320 is 40 degrees that
        // way and switches it back on.
        control.transform.rotation = Quaternion.Euler(0, 0, 315);
        Frames(1);
        Assert.False(wind.activeSelf);
        control.transform.rotation = Quaternion.Euler(0, 0, 320);
        Frames(1);
        Assert.True(wind.activeSelf);
        Object.Destroy(lever);
        Object.Destroy(fan.gameObject);
    }

    [Fact]
    public void TheFanPushesHarderNearItAndNotAtAllWhenSwitchedOff()
    {
        Support.Boot();
        var fan = Fan(new Vector3(2000, 0));
        var near = Body("Untagged", new Vector3(2000, 0));
        var far = Body("Untagged", new Vector3(2000, 7));
        Frames(2);
        // After two frames, the body at the fan's own position is expected to move up at twice the
        // speed of the one 7 units away.
        Assert.Equal(2 * far.velocity.y, near.velocity.y, 3);

        // Open switches the fan off; one frame lets that take effect, and the speed is then
        // cleared so any later upward speed would have to come from the fan.
        fan.Open();
        Frames(1);
        near.velocity = Vector2.zero;
        Frames(2);
        Assert.Equal(0, near.velocity.y);
        Object.Destroy(fan.gameObject);
        Object.Destroy(near.gameObject);
        Object.Destroy(far.gameObject);
    }

    /// <summary>
    /// A lift whose Start and End children are 4 units apart on x, with the moving trigger platform
    /// at Start and moveSpeed 2.
    /// </summary>
    static MovingPlatform Platform(Vector3 at)
    {
        var lift = Make("Lift", at);
        Make("Start", at, lift);
        Make("End", at + new Vector3(4, 0), lift);
        var platform = Make("Platform", at, lift);
        platform.AddComponent<BoxCollider2D>().isTrigger = true;
        var moving = platform.AddComponent<MovingPlatform>();
        moving.moveSpeed = 2;
        return moving;
    }

    [Fact]
    public void APressurePlateMovesItsPlatformOutAndBackWithAPlayerOnIt()
    {
        Support.Boot();
        var moving = Platform(new Vector3(3000, 10));
        var plate = Make("Plate", new Vector3(3000, 0));
        Make("EndPoint", new Vector3(3000, -0.2f), plate);
        plate.AddComponent<BoxCollider2D>().isTrigger = true;
        var press = plate.AddComponent<PressOpenTrigger>();
        press.open = moving;
        var player = Body("Player", new Vector3(3000, 0.5f));

        // Over 150 frames the player's body holds the plate below -0.1, towards its EndPoint at
        // -0.2, and the platform reaches End at x 3004.
        Frames(150);
        Assert.True(plate.transform.position.y < -0.1f);
        Assert.Equal(3004, moving.transform.position.x, 3);

        // Hiding the body takes the player off; in 200 frames the plate rises back to 0 and the
        // platform returns to Start at 3000.
        player.gameObject.SetActive(false);
        Frames(200);
        Assert.Equal(0, plate.transform.position.y, 3);
        Assert.Equal(3000, moving.transform.position.x, 3);
        Object.Destroy(plate);
        Object.Destroy(moving.transform.parent.gameObject);
    }

    [Fact]
    public void APlatformWaitsWhileAPlayerIsOnIt()
    {
        Support.Boot();
        var moving = Platform(new Vector3(4000, 10));
        // One frame lets the new platform start before Open is called.
        Frames(1);
        moving.Open();
        // A player standing on the platform keeps it at x 4000 for 30 frames.
        var player = Body("Player", new Vector3(4000, 10));
        Frames(30);
        Assert.Equal(4000, moving.transform.position.x, 3);

        // Once the player is gone, the platform moves about one unit in 30 frames at moveSpeed 2.
        player.gameObject.SetActive(false);
        Frames(30);
        Assert.Equal(4001, moving.transform.position.x, 1);
        Object.Destroy(moving.transform.parent.gameObject);
    }
}
