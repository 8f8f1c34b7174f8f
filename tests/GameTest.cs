using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

// The engine stand-in is static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program as the example does (intro scene, then the game scene) and plays
/// it through the host's commands.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Input.Release(KeyCode.Mouse0);
        Host.Start();
    }

    protected static void Do(string command) => Host.Run(command);
    protected static void Wait(float seconds) => Do("wait " + seconds.ToString(CultureInfo.InvariantCulture));
    protected static GameObject Obj(string name) => Host.Find(name);
    protected static T Get<T>(string name) => Obj(name).GetComponent<T>();
    protected static string Says(string speaker) => Get<TextMeshProUGUI>(speaker + "Speech").text;
    protected static FishingReelingControls fishing => Get<FishingReelingControls>("Hero");

    protected static OceanFish CatchFish()
    {
        Do("click Hero");
        Wait(4.5f);
        Do("click Hero");
        var fish = fishing._catchedFish;
        Do("click Hero");
        return fish;
    }

    protected static string[] Texts(System.Collections.Generic.IEnumerable<DialogueItemSO> lines) => lines.Select(l => l.text).ToArray();
}
