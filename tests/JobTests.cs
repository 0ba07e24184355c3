/*
 * Each test plays the real scenes through the host: it builds a scene, feeds touches, drags and
 * timed waits into the engine's frames, and then checks sprites, texts, hamster states, saved
 * values and the printed output. The base class gives each test its own temporary PlayerPrefs
 * file, English as LANG, cleared phone settings and a captured console, so nothing carries over
 * between tests. Tests that change LANG, PHONE_NETWORK, PHONE_INSTALLED_APPS or FACEBOOK_CANCEL do
 * so before the touch that reads the setting.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test a job, each through the host's scenes and the engine's frames.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void LoadingPicksTheLogoOfTheLanguageThenRunsMain()
    {
        // This must come before Setup, because the Loading scene picks its logo when it is built;
        // the base class has already set LANG to English.
        Environment.SetEnvironmentVariable("LANG", "ja_JP.UTF-8");
        // With no scene name, Setup starts at the Loading scene rather than at Main.
        Scenes.Setup();
        Assert.Equal("logo_0", SpriteOf("bg"));
        Assert.Equal(-1.35f, GameObject.Find("ham").transform.localPosition.x);

        // Three seconds are enough for Loading to hand on, so Main's first start is already
        // showing help page 1.
        Host.Wait(3);
        Assert.False(Shown("Loading"));
        Assert.True(Shown("GameManager"));
        Assert.Equal("help_01", SpriteOf("InfoPanel"));
    }

    [Fact]
    public void FirstStartShowsHelpPagesThenStartsTheMiddleHamster()
    {
        StartMain();
        // Page 1 of 3 hides Prev; the right number stays num3 on every page.
        Assert.Equal(new[] { "help_01", "num1", "num3" }, new[] { SpriteOf("InfoPanel"), SpriteOf("LNum_info"), SpriteOf("RNum_info") });
        Assert.False(Shown("Prev_info"));

        Touch("Next_info");
        Assert.Equal(new[] { "help_02", "num2" }, new[] { SpriteOf("InfoPanel"), SpriteOf("LNum_info") });
        Assert.True(Shown("Prev_info"));

        // A leftward drag followed by a touch that ends with no Ended phase still turns the page,
        // here from 2 to 3.
        Host.Drag("BG", -300);
        Host.Wait(1);
        TouchLost("BG");
        Assert.Equal(new[] { "help_03page", "num3" }, new[] { SpriteOf("InfoPanel"), SpriteOf("LNum_info") });

        // Next on the last page closes the dialog, and only the middle hamster (index 1) sets off
        // walking.
        Touch("Next_info");
        Assert.False(Shown("BG"));
        Assert.False(Manager.isDialogShow);
        Assert.Equal(new[] { Character.State.pause, Character.State.walk, Character.State.pause }, States);
    }

    [Fact]
    public void HamstersWalkToTheHoleFallAndPauseWhileADialogShows()
    {
        StartMain();
        CloseHelp();
        float y = Hamster(1).transform.position.y;
        Host.Wait(0.5f);
        // A walking hamster climbs, so its y grows during half a second.
        Assert.True(Hamster(1).transform.position.y > y);
        WaitUntil(() => Hamster(1).state == Character.State.fall);
        // A hamster falls only once it has climbed to a local y of at least 240.
        Assert.True(Hamster(1).transform.localPosition.y >= 240f);

        Touch("SettingBtn");
        // An open dialog pauses every hamster. Closing it puts each one back in its earlier state,
        // so the fallen hamster stays in fall.
        Assert.All(States, s => Assert.Equal(Character.State.pause, s));
        Touch("SettingClose");
        Assert.Equal(new[] { Character.State.walk, Character.State.fall, Character.State.walk }, States);

        // From level 2 on, a hamster that sets off may walk strangely.
        SaveGame(3);
        // The save sets starting to 1, so this second start skips the help dialog, and WaitUntil
        // gives the strange walk up to 30 seconds (900 frames).
        StartMain();
        WaitUntil(() => States.Contains(Character.State.strange));
    }

    [Fact]
    public void TapsOnAFallenHamsterPushItInForItsExp()
    {
        // Level 3's types are 1,2,1,3,2,1: the first hamster to start takes the fourth, type 3 (2 taps, 2 exp).
        SaveGame(3, fallHamNum: 2, hamsters: new[] { "240:0:0", "-810:0:0", "-810:0:0" });
        // Hamster 0 is saved at y 240, the falling height, so it starts already in fall.
        StartMain();
        Assert.Equal(Character.State.fall, Hamster(0).state);

        Host.Touch("Hamster0");
        Host.Wait(0.1f);
        // The first tap counts toward tapNum but does not push the hamster in, and no Panel
        // appears.
        Assert.Equal(1, Manager.tapNum);
        Assert.Equal(Character.State.fall, Hamster(0).state);
        Assert.False(Shown("Panel"));

        Host.Touch("Hamster0");
        Host.Wait(0.1f);
        Assert.Equal(2, Manager.tapNum);
        // The second tap pushes it in: tapNum is 2, exp grows by the type's 2, and the panel shows
        // number2.
        Assert.Equal(Character.State.inside, Hamster(0).state);
        Assert.Equal(2, Manager.exp);
        Assert.Equal("number2", SpriteOf("PanelNumber"));

        // The panel closes by itself within three seconds.
        Host.Wait(3);
        Assert.False(Shown("Panel"));
    }

    [Fact]
    public void TouchingAWalkingHamsterRaisesItUntilReleased()
    {
        StartMain();
        CloseHelp();
        Vector2 p = Host.ScreenPoint("Hamster1");
        // A Began touch with no Ended keeps the finger down for the whole wait.
        Engine.Frame(new Touch { position = p, phase = TouchPhase.Began });
        Host.Wait(0.5f);
        Transform ham = Hamster(1).transform;
        float y = ham.position.y;
        Host.Wait(0.5f);
        // While held, the hamster stops climbing and comes forward from z -1 to z -2.
        Assert.Equal(y, ham.position.y);
        Assert.Equal(-2f, ham.localPosition.z);

        Engine.Frame(new Touch { position = p, phase = TouchPhase.Ended });
        Host.Wait(0.5f);
        Assert.Equal(-1f, ham.localPosition.z);
        // Releasing puts it back at z -1 and it starts climbing again from where it stopped.
        Assert.True(ham.position.y > y);
        Assert.Equal(Character.State.walk, Hamster(1).state);
    }

    [Fact]
    public void PushingInTheFirstHamsterLevelsUpAndRevealsTheNext()
    {
        // After the level-up, exp goes back to 0, the next level needs 5, and a type-2 hamster
        // joins the types.
        LevelUp();
        Assert.Equal(2, Manager.level);
        Assert.Equal(0, Manager.exp);
        Assert.Equal(new[] { 1, 1, 2 }, Manager.hamType);
        Assert.Equal(5, Find<Main>("Script").levelUpExp);
        Assert.Equal("ham_chcopen_shippo_ssa", Find<SsSprite>("OpenHamster").Animation.name);
        Assert.Equal("ham_ch02_01", Manager.info.colHamMat.mainTexture.name);
        Assert.Equal("Level up!\nNew hamster Golden Ham has arrived!", Text("InfoTxt1"));

        Touch("CloseBtn");
        Assert.DoesNotContain(Character.State.pause, States);
    }

    [Fact]
    public void SettingsToggleSoundAndOpenHelpAndCredits()
    {
        // A saved tap count of 7 is shown as it stands in the settings dialog.
        SaveGame(2, tapNum: 7);
        StartMain();
        Touch("SettingBtn");
        Assert.Equal("7", Text("TapNum"));

        // Sound toggles the listener volume between 0 and 1 and swaps the button sprite to match.
        Touch("SoundBtn");
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("sound_off", SpriteOf("SoundBtn"));
        Touch("SoundBtn");
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal("sound_on", SpriteOf("SoundBtn"));

        // Help opened from settings replaces the settings dialog, and CloseHelp turns its three
        // pages to the end.
        Touch("HelpBtn");
        Assert.False(Shown("Setting"));
        Assert.Equal("help_01", SpriteOf("InfoPanel"));
        CloseHelp();

        Touch("SettingBtn");
        Touch("CreditBtn");
        Assert.True(Shown("credit01(Clone)"));
        Touch("Next_info");
        Assert.True(Shown("credit02(Clone)"));
        Touch("link1");
        Assert.Contains("OpenURL http://www.studio-one.example" + Environment.NewLine, Output);
        // Three more Next touches from page 2 close the credits, so no credit04 page remains.
        Touch("Next_info");
        Touch("Next_info");
        Touch("Next_info");
        Assert.False(Shown("credit04(Clone)"));

        Touch("SettingBtn");
        Touch("SettingClose");
        Assert.False(Manager.isDialogShow);
        Assert.False(Shown("Setting"));
        Assert.DoesNotContain(Character.State.pause, States);
    }

    [Fact]
    public void CollectionShowsOpenedHamstersPageByPage()
    {
        StartMain();
        CloseHelp();
        Touch("CollectionBtn");
        Assert.Equal("Plain Ham", Text("HamsterName"));
        Assert.Equal("The most common hamster around.\nLoves sunflower seeds.\n", Text("HamsterDescript"));

        Touch("Next_col");
        Assert.Equal("？？？", Text("HamsterName"));
        Assert.True(Shown("Question"));
        Touch("Prev_col");
        Assert.Equal("Plain Ham", Text("HamsterName"));
        Host.Drag("SlideArea", -300);
        Host.Wait(1);
        TouchLost("SlideArea");
        Assert.Equal("？？？", Text("HamsterName"));

        Touch("Close_col");
        Assert.False(Shown("Collection"));
        Assert.False(Manager.isDialogShow);
        Assert.Equal(Character.State.walk, Hamster(1).state);
    }

    [Fact]
    public void LineShareOpensTheAppOrTheWebLink()
    {
        LevelUp();
        Environment.SetEnvironmentVariable("PHONE_INSTALLED_APPS", "com.example.other,jp.naver.line.android");
        Touch("LINE");
        Assert.Contains("OpenURL line://msg/text/I%20met%20Golden%20Ham%20in%20the%20hole%20game!%20http://www.store.example/hamuketsu/", Output);
        // Any share raises secretOpen from 0 to 1.
        Assert.Equal(1, Manager.secretOpen);

        Environment.SetEnvironmentVariable("PHONE_INSTALLED_APPS", null);
        Touch("LINE");
        Assert.Contains("OpenURL http://line.me/R/msg/text/?I%20met%20Golden%20Ham", Output);

        Manager.message = "Hello ";
        // The send command calls SendLINE directly, and the text is the message followed by the
        // store link.
        Host.Run("send GameManager SendLINE t");
        Assert.Contains("OpenURL line://msg/text/Hello%20http://www.store.example/hamuketsu/", Output);

        // Once the dialog closes, the share reveals the secret hamster.
        Touch("CloseBtn");
        // The Capybara appears only after CloseBtn, not when the share is made.
        Assert.True(Shown("Capybara"));
    }

    [Fact]
    public void TwitterShareStartsTheIntentWithTheHashtag()
    {
        LevelUp();
        Touch("Twitter");
        // The intent address carries the text unescaped, while the GetTweet path below opens the
        // intent/tweet page instead.
        Assert.Contains("startActivity android.intent.action.VIEW https://twitter.com/share?text=I met Golden Ham in the hole game! http://www.store.example/hamuketsu/&hashtags=Hamsters'Butts", Output);
        Assert.Equal(1, Manager.secretOpen);

        Manager.message = "Hi";
        Host.Run("send GameManager GetTweet x");
        Assert.Contains("OpenURL https://twitter.com/intent/tweet?&text=Hi&hashtags=Hamsters'Butts", Output);
    }

    [Fact]
    public void FacebookLogsInAndPostsTheCollectionPage()
    {
        StartMain();
        CloseHelp();
        Touch("CollectionBtn");
        // With FACEBOOK_CANCEL set, the login fails and FBClose removes the sending item.
        Environment.SetEnvironmentVariable("FACEBOOK_CANCEL", "1");
        Touch("Facebook_col");
        Assert.Equal("Login Failed", Text("sendingText"));
        Touch("FBClose");
        Assert.False(Shown("FacebookSendingItem"));

        Environment.SetEnvironmentVariable("FACEBOOK_CANCEL", null);
        Touch("Facebook_col");
        Assert.Equal("succeeded in\nlogin in Facebook.", Text("sendingText"));
        Touch("FBCloseSending");
        // After a login, FBCloseSending posts the collection page's hamster name and counts as a
        // share.
        Assert.Contains("caption=Look at my hamster Plain Ham! ", Output);
        Assert.Equal("Transfer success", Text("sendingText"));
        Assert.Equal(1, Manager.secretOpen);

        Touch("FBClose");
        // With no network, the transfer fails even though login had succeeded earlier.
        Environment.SetEnvironmentVariable("PHONE_NETWORK", "off");
        Touch("Facebook_col");
        Assert.Equal("Transfer failed", Text("sendingText"));
    }

    [Fact]
    public void ASharedGameRevealsTheSecretHamster()
    {
        // A saved secretOpen of 1 becomes 2 on start, which shows the secret-friend text and its
        // animation.
        SaveGame(3, secretOpen: 1);
        StartMain();
        Assert.Equal(2, Manager.secretOpen);
        Assert.StartsWith("Congratulations!\nThe secret friend Big Capy came out", Text("capybaraText"));
        Assert.Equal("ham_ch12_shippo_ssa", Find<SsSprite>("OpenCapybara").Animation.name);

        Restart();
        // The Capybara stays shown after a restart until CloseBtn raises secretOpen to 3.
        Assert.True(Shown("Capybara"));
        Touch("CloseBtn");
        Assert.Equal(3, Manager.secretOpen);
        Assert.False(Shown("Capybara"));

        Touch("CollectionBtn");
        // Eleven Next touches reach page 12, the last page: it has no Next button, and a drag does
        // not go past it.
        for (int page = 2; page <= 12; page++) Touch("Next_col");
        Assert.Equal("Big Capy", Text("HamsterName"));
        Assert.False(Shown("Next_col"));
        Host.Drag("SlideArea", -300);
        Host.Wait(1);
        Assert.Equal("Big Capy", Text("HamsterName"));
    }

    [Fact]
    public void QuitSavesTheGameAndTheNextStartLoadsIt()
    {
        LevelUp();
        Touch("CloseBtn");
        Host.Wait(1);
        Vector3[] places = Enumerable.Range(0, 3).Select(i => Hamster(i).transform.position).ToArray();
        // Quit saves the game. Setup then reloads it directly, with no waiting, so these values
        // are the ones that were loaded.
        Engine.Quit();

        Scenes.Setup("Main");
        Assert.Equal((2, 0, 1), (Manager.level, Manager.exp, Manager.tapNum));
        for (int i = 0; i < 3; i++)
            Assert.Equal(new Vector3(places[i].x, (int)places[i].y, -1), Hamster(i).transform.position);

        // A plain PlayerPrefs key is not what SaveLoad reads. After it is written, the next start
        // comes back at level 1 with tapNum 1.
        PlayerPrefs.SetInt("lv", 5);
        Assert.Equal(0, SaveLoad.GetInt("lv"));
        Scenes.Setup("Main");
        Assert.Equal((1, 1), (Manager.level, Manager.tapNum));
    }

    [Fact]
    public void PauseSavesAndResumeShowsAnAdThenChangesTheMusic()
    {
        StartMain();
        CloseHelp();
        // Pausing hides the banner and saves at once, so level 1 can already be read back.
        Engine.Pause(true);
        Assert.Contains("Ad: banner hidden", Output);
        Assert.Equal(1, SaveLoad.GetInt("lv"));

        Engine.Pause(false);
        // The first resume shows an interstitial and plays the glocken track; the next pause and
        // resume shows the banner and switches to the flute track.
        Assert.Contains("Ad: interstitial YOUR_ADSTIR_MEDIA_ID spot 4", Output);
        Assert.Equal("bossa_glocken", GameObject.Find("BGMPlayer").audio.clip.name);

        Engine.Pause(true);
        Engine.Pause(false);
        Assert.Contains("Ad: banner shown", Output);
        Assert.Equal("bossa_flute01", GameObject.Find("BGMPlayer").audio.clip.name);
    }

    [Fact]
    public void TextsAndHashtagsFollowThePhonesLanguage()
    {
        var cases = new[] { ("ja_JP.UTF-8", "ふつうハム", "ハムケツ"), ("en_GB", "Plain Ham", "Hamsters'Butts"), ("zh_CN.UTF-8", "普通仓鼠", "仓屁"), ("zh_TW", "普通倉鼠", "倉屁") };
        foreach (var (lang, name, hashtag) in cases)
        {
            Environment.SetEnvironmentVariable("LANG", lang);
            // Each round saves a started game, so the start skips help and the collection opens
            // straight away.
            SaveGame(1);
            StartMain();
            Touch("CollectionBtn");
            Assert.Equal(name, Text("HamsterName"));
            Touch("Twitter_col");
            // Output keeps everything printed, so EndsWith checks only this round's tweet.
            Assert.EndsWith("&hashtags=" + hashtag + Environment.NewLine, Output);
        }
    }

    [Fact]
    public void ASilentPhoneStartsMutedAndFadingOutStopsTheMusic()
    {
        // Ringer mode 0 mutes the listener from the start, and the settings button shows
        // sound_off.
        Environment.SetEnvironmentVariable("PHONE_RINGER_MODE", "0");
        StartMain();
        Assert.Equal(0f, AudioListener.volume);
        CloseHelp();
        Touch("SettingBtn");
        Assert.Equal("sound_off", SpriteOf("SoundBtn"));

        AudioSource bgm = GameObject.Find("BGMPlayer").audio;
        Assert.True(bgm.isPlaying);
        SingleTon<SoundControl>.Instance.FadeOutBGM();
        Host.Wait(1);
        // One second into the fade, the music still plays at a lower volume; by 2.5 seconds it has
        // stopped.
        Assert.True(bgm.isPlaying && bgm.volume < 1);
        Host.Wait(1.5f);
        Assert.False(bgm.isPlaying);
    }

    [Fact]
    public void NetworkCheckFollowsThePhone()
    {
        // The base class cleared PHONE_NETWORK, so the phone counts as connected until it is set
        // to off.
        Assert.True(NetworkInfo.CheckNetworkConnect());
        Environment.SetEnvironmentVariable("PHONE_NETWORK", "off");
        Assert.False(NetworkInfo.CheckNetworkConnect());
    }

    [Fact]
    public void WaitingAnimationStepsEveryEightTenthsOfASecondAndWraps()
    {
        StartMain();
        CloseHelp();
        Manager.info.OpenInfomation(0.5f, 8);
        // No wait sprite is shown at 0.7 seconds; by 0.9 seconds the animation has reached wait2.
        Host.Wait(0.7f);
        Assert.Null(SpriteOf("InfoWaitAnim"));
        Host.Wait(0.2f);
        Assert.Equal("wait2", SpriteOf("InfoWaitAnim"));
        foreach (string next in new[] { "wait3", "wait4", "wait5", "wait6", "wait1" })
        {
            string before = SpriteOf("InfoWaitAnim");
            // A budget of 0.9 seconds allows 27 frames per step, enough for each 0.8-second step,
            // and after wait6 the frames wrap back to wait1.
            WaitUntil(() => SpriteOf("InfoWaitAnim") != before, 0.9f);
            Assert.Equal(next, SpriteOf("InfoWaitAnim"));
        }
    }
}
