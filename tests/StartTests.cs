/*
 * Checks the path before play. The intro ignores a skip before one second, accepts one after it
 * and opens scMenu by itself after three seconds, where a sign-in prompt shows. ClickStart with no
 * saves hides the start button, shows a loading tip and loads ScPlay.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The intro, the menu and ClickStart, through the scenes that Player builds.</summary>
public class StartTests : GameTest
{
    static string Text(int id) => Manager<StringMgr>.GetInstance().GetString(id);

    [Fact]
    public void IntroSkipsOnlyAfterOneSecondAndTheMenuPromptsSignIn()
    {
        // At 0.5 seconds the skip is ignored; by 1.2 seconds the same click opens the menu.
        Run("wait 0.5", "call IntroMgr ClickBtn");
        Assert.Equal("scIntro", SceneManager.GetActiveScene().name);

        Run("wait 0.7", "call IntroMgr ClickBtn");
        Assert.Equal("scMenu", SceneManager.GetActiveScene().name);
        Assert.Contains("LoginMsg: " + Text(245), Screen());
    }

    [Fact]
    public void IntroOpensTheMenuAfterThreeSeconds()
    {
        Run("wait 3");
        Assert.Equal("scMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ClickStartWithoutSavesShowsATipAndLoadsThePlayScene()
    {
        Run("wait 3");
        Find<MainScene>().ClickStart();

        Assert.False(Find<MainScene>().StartBtn.gameObject.activeSelf);
        Assert.Contains("log in ok 3", Log);
        // The tip shown 25 ms after start must be one of strings 501 to 519.
        string tip = Run("wait 0.025", "show").Split('\n').Single(l => l.StartsWith("Loadingtext: ")).Substring("Loadingtext: ".Length).Trim();
        Assert.Contains(tip, Enumerable.Range(501, 19).Select(Text));

        Run("wait 2");
        Assert.Equal("ScPlay", SceneManager.GetActiveScene().name);
    }
}
