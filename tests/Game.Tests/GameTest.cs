using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game anew on the menu, with the example's scenes, no saved settings and a
/// non-AD build.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        Application.platform = RuntimePlatform.LinuxPlayer;
        Screen.orientation = ScreenOrientation.Landscape;
        Scenes.sdkType = SDKType.NORMAL;
        Start();
    }

    /// <summary>
    /// The game started again; on an AD build the activity answers channel.
    /// </summary>
    protected static void Start(string channel = null)
    {
        Scenes.Start();
        Host.activity.answers["UChannel"] = channel;
        Scenes.Frames(1);
    }

    protected static void StartAd(string channel)
    {
        Application.platform = RuntimePlatform.Android;
        Scenes.sdkType = SDKType.AD;
        Start(channel);
    }

    protected static GameUI Level(string name = "_1")
    {
        SceneManager.LoadScene(name);
        Scenes.Frames(1);
        return Object.FindObjectOfType<GameUI>();
    }

    protected static GameObject Tagged(string tag)
    {
        return GameObject.FindGameObjectWithTag(tag);
    }

    protected static bool IsPlaying(Component component, string state)
    {
        return component.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);
    }

    protected static string[] Sounds()
    {
        return Object.FindObjectOfType<SoundManager>().GetComponent<AudioSource>().oneShots.Select(clip => clip.name).ToArray();
    }

    /// <summary>
    /// The activity's calls of that method, each with its arguments.
    /// </summary>
    protected static object[][] Calls(string method)
    {
        return Host.activity.calls.Where(call => call.Key == method).Select(call => call.Value).ToArray();
    }

    /// <summary>
    /// A message from the Android side to the SDKManager object.
    /// </summary>
    protected static void SDKMessage(string method, string value)
    {
        Object.FindObjectOfType<SDKManager>().gameObject.SendMessage(method, value);
    }

    protected static void Enter(Component body, GameObject other)
    {
        Scenes.Trigger(body, "OnTriggerEnter2D", other);
    }

    /// <summary>
    /// Every gem taken, then the red hero and the blue hero in their doors.
    /// </summary>
    protected static void Win(GameUI gameUI)
    {
        Enter(gameUI.playerRed, Tagged("DioRed"));
        Enter(gameUI.playerBlue, Tagged("DioBlue"));
        Enter(gameUI.playerRed, Tagged("DioGreen"));
        Enter(gameUI.playerRed, Tagged("VicRed"));
        Enter(gameUI.playerBlue, Tagged("VicBlue"));
        Scenes.Frames(11);
    }
}
