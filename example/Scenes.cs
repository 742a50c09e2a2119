using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Unity's part: lays out in code what the game's scenes hold, with blank placeholder art, when
/// SceneManager loads them, and reports what physics would.
/// </summary>
public static class Scenes
{
    #region 变量
    public const string FirstScene = "Main";
    /// <summary>
    /// The build's SDK type, as the SDKManager in the scene is set.
    /// </summary>
    public static SDKType sdkType = SDKType.NORMAL;
    #endregion

    #region 方法
    /// <summary>
    /// Starts the game as Unity does: nothing left of a run before, its first scene loaded.
    /// </summary>
    public static void Start()
    {
        Host.Reset();
        SceneManager.sceneLoaded -= Lay;
        SceneManager.sceneLoaded += Lay;
        SceneManager.LoadScene(FirstScene);
    }

    public static void Frames(int count, float seconds = 0.1f)
    {
        for (int i = 0; i < count; i++)
        {
            Host.RunFrame(seconds);
        }
    }

    /// <summary>
    /// A contact of body with other at the given points; message is OnCollisionEnter2D, Stay or Exit.
    /// </summary>
    public static void Contact(Component body, string message, GameObject other, params Vector2[] points)
    {
        body.gameObject.SendMessage(message, new Collision2D(other, points));
    }

    /// <summary>
    /// body in other's collider, while that collider and its object are on; message is
    /// OnTriggerEnter2D, Stay or Exit, and Exit is sent even when they were switched off.
    /// </summary>
    public static void Trigger(Component body, string message, GameObject other)
    {
        Collider2D collider = other.GetComponent<Collider2D>();
        if (message == "OnTriggerExit2D" || (collider.enabled && other.activeInHierarchy))
        {
            body.gameObject.SendMessage(message, collider);
        }
    }

    /// <summary>
    /// The hero lands on the level's floor, right under it.
    /// </summary>
    public static void Land(PlayerBase player)
    {
        Contact(player, "OnCollisionEnter2D", GameObject.Find("Floor"), new Vector2(player.transform.position.x, 0));
    }

    private static void Lay(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == FirstScene)
        {
            LayMenu();
        }
        else
        {
            LayLevel();
        }
    }

    public static GameObject Add(string name, Transform parent = null, string tag = "Untagged")
    {
        GameObject gameObject = new GameObject(name);
        gameObject.tag = tag;
        gameObject.transform.SetParent(parent);
        return gameObject;
    }

    private static Button AddButton(string name, Transform parent, Action onClick = null)
    {
        Button button = Add(name, parent).AddComponent<Button>();
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    private static T[] Placeholders<T>(params string[] names) where T : UnityEngine.Object, new()
    {
        return names.Select(name => new T { name = name }).ToArray();
    }

    /// <summary>
    /// ShowTips with its canvas and its tip prefab, kept under an inactive holder.
    /// </summary>
    private static void AddShowTips()
    {
        ShowTips showTips = Add("ShowTips").AddComponent<ShowTips>();
        showTips.canvas = Add("Canvas", showTips.transform).AddComponent<Canvas>();
        GameObject prefabs = Add("Prefabs");
        prefabs.SetActive(false);
        showTips.curTips = Add("Tip", prefabs.transform);
        Add("Text", showTips.curTips.transform).AddComponent<Text>();
    }

    private static void LayMenu()
    {
        GameObject sound = Add("SoundManager");
        sound.AddComponent<AudioSource>();
        SoundManager soundManager = sound.AddComponent<SoundManager>();
        soundManager.audioClips = Placeholders<AudioClip>(Enum.GetNames(typeof(SoundType)));
        soundManager.MusicButton = Placeholders<Sprite>("MusicOn", "MusicOff");
        Add("SDKManager").AddComponent<SDKManager>().m_SDKType = sdkType;

        GameObject permission = Add("UsersPermission");
        foreach (string name in new[] { "bgMask", "BgPortrait", "BgLandscape" })
        {
            Add(name, permission.transform).SetActive(false);
        }
        permission.AddComponent<UsersPermission>();
        AddShowTips();

        PopLevelSlect levelSlect = Add("PopLevelSlect").AddComponent<PopLevelSlect>();
        levelSlect.StarSprites = Placeholders<Sprite>("Star0", "Star1", "Star2", "Star3");
        levelSlect.levelGrid = Add("LevelGrid", levelSlect.transform).transform;
        for (int i = 0; i < 10; i++)
        {
            Button button = AddButton("LevelItem", levelSlect.levelGrid);
            LevelItem levelItem = button.gameObject.AddComponent<LevelItem>();
            levelItem.levelText = Add("Text", button.transform).AddComponent<Text>();
            levelItem.starImage = Add("Star", button.transform).AddComponent<Image>();
        }
        levelSlect.leftBtn = AddButton("LeftBtn", levelSlect.transform, levelSlect.OnClickLeft);
        levelSlect.rightBtn = AddButton("RightBtn", levelSlect.transform, levelSlect.OnClickRight);

        PopLifeShop lifeShop = Add("PopLifeShop").AddComponent<PopLifeShop>();
        lifeShop.getlifeByAD = AddButton("GetLifeByAD", lifeShop.transform);
        lifeShop.gameObject.SetActive(false);
        Add("MainScence").AddComponent<MainScence>().popLifeShop = lifeShop;
    }

    /// <summary>
    /// Every level "_N": the UI and its panels, both heroes on a floor, a gem of each colour, the
    /// doors and their run animations, and a hazard of each kind.
    /// </summary>
    private static void LayLevel()
    {
        GameObject ui = Add("GameUI");
        GameUI gameUI = ui.AddComponent<GameUI>();
        Revive revive = ui.AddComponent<Revive>();
        ui.AddComponent<LevelStar>();
        gameUI.Revive = Add("Revive", ui.transform);
        revive.TimeCount = Add("TimeCount", gameUI.Revive.transform).transform;
        revive.LastCount = Add("LastCount", gameUI.Revive.transform).AddComponent<Text>();
        revive.GiveUpBtn = AddButton("GiveUpBtn", gameUI.Revive.transform, revive.GiveUp);
        revive.GiveUpBtn.gameObject.SetActive(false);
        AddButton("ReviveBtn", gameUI.Revive.transform, revive.ReviveByAd);
        gameUI.Revive.SetActive(false);
        gameUI.VicPanel = Add("VicPanel", ui.transform);
        gameUI.VicPanel.SetActive(false);
        gameUI.LosePanel = Add("LosePanel", ui.transform);
        gameUI.LosePanel.SetActive(false);
        AddShowTips();

        gameUI.playerRed = AddPlayer("PlayerRed", PlayerType.RED, -2);
        gameUI.playerBlue = AddPlayer("PlayerBlue", PlayerType.BLUE, 2);
        foreach (string tag in new[] { "Floor", "DioRed", "DioBlue", "DioGreen", "VicRed", "VicBlue", "Death", "DeathRed", "DeathBlue" })
        {
            Add(tag, null, tag).AddComponent<Collider2D>();
        }
        foreach (string tag in new[] { "VicRed", "VicBlue", "VicRedRun", "VicBlueRun" })
        {
            (GameObject.FindGameObjectWithTag(tag) ?? Add(tag, null, tag)).AddComponent<Animator>();
        }
    }

    private static PlayerBase AddPlayer(string name, PlayerType playerType, float x)
    {
        GameObject hero = Add(name, null, "Player");
        hero.transform.position = new Vector2(x, 0.5f);
        hero.AddComponent<Animator>();
        hero.AddComponent<Rigidbody2D>();
        Add("Sprite", hero.transform);
        PlayerBase player = hero.AddComponent<PlayerBase>();
        player.playerType = playerType;
        return player;
    }
    #endregion
}
