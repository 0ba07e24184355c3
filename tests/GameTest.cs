using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example host does, with a PlayerPrefs file and phone settings of its own,
/// and keeps what the stand-ins print.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
        foreach (string name in new[] { "PHONE_RINGER_MODE", "PHONE_NETWORK", "PHONE_INSTALLED_APPS", "FACEBOOK_CANCEL" })
            Environment.SetEnvironmentVariable(name, null);
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
    }

    protected string Output => output.ToString();

    protected static GameManager Manager => SingleTon<GameManager>.Instance;

    protected static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    protected static Character Hamster(int i) => Find<Character>("Hamster" + i);

    protected static string Text(string name) => Find<TextMesh>(name).text;

    protected static string SpriteOf(string name) => Find<SpriteRenderer>(name).sprite?.name;

    protected static bool Shown(string name) => GameObject.Find(name) != null;

    /// <summary>Starts in the Main scene, where the Loading scene hands on.</summary>
    protected static void StartMain()
    {
        Scenes.Setup("Main");
        Host.Wait(1);
    }

    /// <summary>Restarts the app: it quits (and saves), then starts again from the saved game.</summary>
    protected static void Restart()
    {
        Engine.Quit();
        StartMain();
    }

    /// <summary>Turns the help dialog of a first start to its end; Next on page 3 closes it.</summary>
    protected static void CloseHelp()
    {
        for (int i = 0; i < 3; i++)
        {
            Host.Touch("Next_info");
            Host.Wait(1);
        }
    }

    protected static void Touch(string name)
    {
        Host.Touch(name);
        Host.Wait(1);
    }

    /// <summary>The finger goes down on the object, then the touch is lost with no Ended phase.</summary>
    protected static void TouchLost(string name)
    {
        Engine.Frame(new UnityEngine.Touch { position = Host.ScreenPoint(name), phase = TouchPhase.Began });
        Host.Wait(1);
    }

    protected static void WaitUntil(Func<bool> done, float seconds = 30)
    {
        for (int frame = 0; !done(); frame++)
        {
            Assert.True(frame < seconds * 30, "timed out");
            Engine.Frame();
        }
    }

    /// <summary>A first start played to the first level-up: the middle hamster falls and is pushed in.</summary>
    protected static void LevelUp()
    {
        StartMain();
        CloseHelp();
        WaitUntil(() => Hamster(1).IsFall());
        Host.Touch("Hamster1");
        Host.Wait(0.5f);
    }

    /// <summary>Writes a saved game as GameManager.Save does; each hamster is "y:type:taps".</summary>
    protected static void SaveGame(int level, int tapNum = 0, int fallHamNum = 0, int secretOpen = 0, params string[] hamsters)
    {
        SaveLoad.SetInt("starting", 1);
        SaveLoad.SetInt("ep", 0);
        SaveLoad.SetInt("tc", tapNum);
        SaveLoad.SetInt("lv", level);
        SaveLoad.SetInt("htn", fallHamNum);
        SaveLoad.SetInt("sh", secretOpen);
        string[] places = hamsters.Length > 0 ? hamsters : new[] { "-810:0:0", "-810:0:0", "-810:0:0" };
        SaveLoad.SetInt("number", places.Length);
        for (int i = 0; i < places.Length; i++) SaveLoad.SetString("data" + i, places[i]);
    }

    protected static Character.State[] States => Enumerable.Range(0, 3).Select(i => Hamster(i).state).ToArray();
}
