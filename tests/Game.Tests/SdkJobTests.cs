// SDK jobs from the start program: local ads, the payment SDK's start,
// sharing and the game logs.
using System.IO;
using System.Text.Json;
using Xunit;
using static Support;

public class SdkJobTests
{
    /// <summary>
    /// From the start screen: close the shop panel, then open the third level on the first page of
    /// level select.
    /// </summary>
    const string ToLevel3 = Start + "tap /UI/GAME/BuyPanel/BackBtn\nwait 1\ntap /UI/GAME/UISelectLevel/ScrollView/Viewport/Content/LevelPage(Clone)#1/LevelItem(Clone)#3\nwait 2\n";

    [Fact]
    public void APanelShowsALocalAdByWeightAndItsButtonOpensTheLink()
    {
        // In a folder where level 1 was passed, the pause panel shows one of two ad icons and
        // texts, and tapping its button prints OpenURL with one of two targets.
        string output = Play(ToLevel3 + "tap /UI/GAME/UIControl/ButtonStop\nwait 1\nscreen\ntap /UI/GAME/UIPause/ToolsObj(Clone)/GameObject/recommendBtn\n", Returning());

        string screen = LastScreen(output);
        Assert.Matches("gameIcon \\[promo[12]\\]", screen);
        Assert.Matches("gameText \"(Try our puzzle game|Race with friends)\"", screen);
        Assert.Matches("OpenURL https://game.example/(puzzle|racing)", output);
    }

    [Fact]
    public void ThePaymentSdkStartsWithTheChannel()
    {
        // An empty script in a fresh folder with GAME_CHANNEL_ID 7 is enough to start the payment
        // SDK with that channel.
        string output = Play("", null, "7");

        Assert.Contains("Java currentActivity.InitSDK()", output);
        Assert.Contains("PGSdk analytics init, channel 7", output);
    }

    [Fact]
    public void TheShareButtonsShareAPictureOrTheGameWithTheShopRewardOnceADay()
    {
        string data = Returning();
        // The Delete key finishes the level; the pass panel's share button writes share.png in the
        // data folder and shares that path.
        string output = Play(ToLevel3 + "key Delete\nwait 3\ntap /UI/GAME/UIPass/PassPanel/ShareBtn\nwait 1\n", data);
        Assert.Contains("Share:   " + Path.Combine(data, "share.png"), output);
        Assert.True(File.Exists(Path.Combine(data, "share.png")));

        string shop = "tap /UI/GAME/BuyPanel/Gold/Bg/AddBtn\nwait 1\n";
        // The second gold item offers "Get it free"; tapping it shares the game and saves the shop
        // reward, and a later run in the same folder no longer offers it.
        string first = Play(Start + shop + "screen\ntap \"/UI/GAME/BuyPanel/Scroll View/Viewport/Content/BuyGoldItem(Clone)#2/BuyBtn\"\nwait 2\n", data);
        Assert.Contains("Text \"Get it free\"", LastScreen(first));
        Assert.Contains("Share:   https://game.example/share", first);
        Assert.Contains("f\tMineGold\t" + (51 + 1 + 50), Saved(data));

        Assert.DoesNotContain("Get it free", LastScreen(Play(Start + shop + "screen\n", data)));
    }

    [Fact]
    public void EveryGameLogIsJson()
    {
        string output = Play(FirstLevelPassed + "key Escape\nkey Escape\n");

        int logs = 0;
        // Only PGSdk event lines with a brace count as logs; each is parsed from its first brace
        // and must be a JSON object, at least five must appear, and the whole output is the
        // failure message.
        foreach (string line in output.Split('\n'))
        {
            if (!line.StartsWith("PGSdk event: ") || !line.Contains("{")) continue;
            using (var doc = JsonDocument.Parse(line.Substring(line.IndexOf('{')))) Assert.Equal(JsonValueKind.Object, doc.RootElement.ValueKind);
            logs++;
        }
        Assert.True(logs >= 5, output);
    }
}
