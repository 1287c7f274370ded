/*
 * Drives the game through GameTest's Run command strings and checks what the option menu changes.
 * A language choice relabels the UI and is kept. Arabic reverses the build-list text. Slider
 * volumes reach the audio sources, and a cloud load restores the saved cube world and gold. Escape
 * closes a panel before it asks to quit. Tests that check persistence call Restart and then Play,
 * so the assertions that follow read state reloaded from saves.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Options: language, volumes, the cloud save, the back key and quitting.</summary>
public class OptionTests : GameTest
{
    /// <summary>
    /// Reads the string in the currently selected language, so expected texts follow a language
    /// change.
    /// </summary>
    static string Text(int id) => Manager<StringMgr>.GetInstance().GetString(id);

    void Play()
    {
        // Waits out the three-second intro, presses start and gives the play scene two seconds to
        // load; used after each Restart.
        Run("wait 3", "call MainScene ClickStart", "wait 2");
    }

    // The quests offered after the tutorial are accepted first, so their dialog doesn't hold taps and keys.
    void AfterTutorialNoDialog()
    {
        AfterTutorial();
        CloseDialogs();
    }

    /// <summary>
    /// Maps cell index to building code, leaving out empty cubes, so two snapshots are equal only
    /// when every occupied cell holds the same code.
    /// </summary>
    static Dictionary<int, int> World() => Manager<CubeManager>.GetInstance().CubeList
        .Select(p => p.Value.GetComponent<CubeData>()).Where(c => !c.bEmpty).ToDictionary(c => c.Onlyindex, c => c.nCode);

    [Fact]
    public void LanguageRelabelsTheMenuAndIsKeptAfterARestart()
    {
        AfterTutorial();
        string page = Run("call WorldMgr OpenOption", "show");
        Assert.Contains("BuildingName: " + Manager<UserInfo>.GetInstance().BuilingName, page);
        Assert.Contains("googleName: " + Manager<GPGSMgr>.GetInstance().GetNameGPGS(), page);
        // Tab 3 holds the language toggles, and toggle 2 selects Korean, as the next assertion
        // checks.
        Run("call OptionMenu ClickTab 3", "call OptionMenu ClickLang 2");

        Assert.Equal((int)SystemLanguage.Korean, Manager<StringMgr>.GetInstance().nLangIndex);
        Assert.Contains("MenuText9: 설정", Screen());

        // The Korean label and toggle 2 still on after a restart show that the language was saved,
        // not just applied to the open scene.
        Restart();
        Play();
        Assert.Contains("MenuText0: 메뉴", Screen());
        Run("call WorldMgr OpenOption", "call OptionMenu ClickTab 3");
        Assert.True(Find<OptionLang>().Lang[2].GetComponent<Toggle>().isOn);
    }

    [Fact]
    public void ArabicFromTheLanguageMenuShapesTheBuildList()
    {
        AfterTutorialNoDialog();
        // The menu label is captured before the switch and must be unchanged afterwards, since
        // only build-list text is expected to be reversed.
        string menu = Screen().Split('\n').First(l => l.StartsWith("MenuText0: "));
        Run("call WorldMgr OpenOption", "call OptionMenu ClickLanguage", "call LanguageMenu ClickLangIndex 1", "call LanguageMenu ClickSetBtn");
        Run("call WorldMgr OnClickBBtn 0");

        Assert.Contains(menu, Screen());
        BuildItemData item = Find<BuildItemData>();
        // Arabic shaping is checked as a plain character reversal of the stored name and
        // description.
        Assert.Equal(new string(item.buildName.Reverse().ToArray()), item.textBuildName.text);
        Assert.Equal(new string(item.buildDesc.Reverse().ToArray()), item.textBuildDesc.text);

        // A text of three lines keeps all three, the last line first.
        item.textBuildDesc.text = "one\ntwo\nthree";
        Manager<ArabicTextMgr>.GetInstance().SetArabic(item.textBuildDesc);
        // Empty strings from the split are dropped, so only the three reversed lines are compared.
        Assert.Equal(new[] { "eno", "owt", "eerht" }, item.textBuildDesc.text.Split('\n').Where(l => l != "").ToArray());
    }

    [Fact]
    public void VolumesFromTheSlidersAreKeptAndTheMusicPlaysAtThem()
    {
        AfterTutorial();
        // Slider 0 drives the music volume and slider 1 the effects volume; the music source must
        // take 0.3 at once.
        Run("call WorldMgr OpenOption", "call Slider:0 set_value 0.3", "call Slider:1 set_value 0.6");
        Assert.Equal(0.3f, Manager<MusicMgr>.GetInstance().GetComponent<AudioSource>().volume);

        Restart();
        Play();
        AudioSource music = Manager<MusicMgr>.GetInstance().GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Assert.Equal(0.3f, music.volume);
        // The coin sound uses the effects level, and both sliders reopen at the saved values.
        Assert.Equal(0.6f, Manager<UserInfo>.GetInstance().CoinSound.GetComponent<AudioSource>().volume);
        Run("call WorldMgr OpenOption");
        Assert.Equal(0.3f, Find<OptionMenu>().MusicVol.value);
        Assert.Equal(0.6f, Find<OptionMenu>().FXVol.value);
    }

    [Fact]
    public void CloudLoadBringsBackTheWorldAsSaved()
    {
        AfterTutorialNoDialog();
        // The cloud save is taken first, then the world and gold it captured are recorded.
        Run("call WorldMgr OpenOption", "call OptionMenu ClickCloudSave", "call OptionMenu Close");
        var saved = World();
        int gold = Manager<UserInfo>.GetInstance().Gold;

        // A floor, through the build list and a tap on its outline.
        Run("call WorldMgr OnClickBBtn 0", "call BuildItemData:2 ClickBtn", "call ShopMgr ClickInstallBtn");
        // Install leaves an EVENT_PANEL outline; tapping its position places the floor, and six
        // seconds lets the build change the world and spend gold.
        Vector3 spot = GameObject.FindGameObjectsWithTag("EVENT_PANEL")[0].transform.position;
        Run($"tap {spot.x} {spot.y}", "wait 6");
        Assert.NotEqual(saved, World());
        Assert.NotEqual(gold, Manager<UserInfo>.GetInstance().Gold);

        Run("call WorldMgr OpenOption", "call OptionMenu ClickCloudLoad", "wait 0.1");
        Assert.Equal(saved, World());
        Assert.Equal(gold, Manager<UserInfo>.GetInstance().Gold);
        DataMgr data = Manager<DataMgr>.GetInstance();
        // Neither the loading cover nor the backup cover may remain shown after the load.
        Assert.False(data.LoadingCover.activeSelf || data.BackUpCover.activeSelf);
        NoExceptions();

        Restart();
        Play();
        // The world still matching after a restart shows that the load was also written to local
        // saves.
        Assert.Equal(saved, World());
    }

    [Fact]
    public void BackKeyClosesAPanelThenAsksToQuitAndYesQuitsWithTheReminder()
    {
        AfterTutorialNoDialog();
        Run("call WorldMgr OpenOption", "key Escape", "wait 0.1");
        // The first Escape closes the option menu without raising a quit box.
        Assert.Null(Find<OptionMenu>());
        Assert.Null(Find<MsgBox>());

        Run("key Escape", "wait 0.1");
        // With no panel open, Escape shows quit message 212, and a second Escape dismisses it.
        Assert.Contains("Textmsg: " + Text(212), Screen());
        Run("key Escape", "wait 0.1");
        Assert.Null(Find<MsgBox>());

        Run("key Escape", "wait 0.1", "call MsgBox ClickYesBtn");
        Assert.True(Application.HasQuit);
        // Yes quits and logs a notification made of strings 154 and 155 joined by " - ".
        Assert.Contains(Log, m => m.StartsWith("Notification") && m.Contains(Text(154) + " - " + Text(155)));
    }
}
