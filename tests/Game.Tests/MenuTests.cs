/*
 * Drives the menu scenes through their buttons and managers, then asserts what the game state
 * shows: level-select paging, the life cost of starting a level, the life shop's rewarded ad, star
 * ratings, the music toggle, timed tips and the consent panel. Each test leans on GameTest
 * helpers. Start brings the menu up again, and values set before it, such as lives or mute, still
 * hold after it. Scenes.Frames advances frames. Calls and SDKMessage read and feed the recorded
 * SDK traffic.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The menu: level select, lives, life shop, stars, sound, tips and consent.
/// </summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// Looked up anew at each use, not cached, so that after a Start the tests reach the instance
    /// in the current scene.
    /// </summary>
    private static PopLevelSlect LevelSlect()
    {
        return Object.FindObjectOfType<PopLevelSlect>();
    }

    private static void Click(Component button)
    {
        button.GetComponent<Button>().onClick.Invoke();
        // One frame lets work the handler defers to the next frame land before the caller asserts.
        Scenes.Frames(1);
    }

    [Fact]
    public void LevelSelectTurnsItsThreePages()
    {
        PopLevelSlect levelSlect = LevelSlect();
        Assert.False(levelSlect.leftBtn.gameObject.activeSelf);
        Assert.True(levelSlect.rightBtn.gameObject.activeSelf);
        // A page holds ten items, so the tenth item of the first page reads 10 and, after one
        // turn, the first item reads 11.
        Assert.Equal("10", levelSlect.levelItems[9].levelText.text);
        Click(levelSlect.rightBtn);
        Assert.Equal("11", levelSlect.levelItems[0].levelText.text);
        Assert.True(levelSlect.leftBtn.gameObject.activeSelf);
        Click(levelSlect.rightBtn);
        Assert.False(levelSlect.rightBtn.gameObject.activeSelf);
        // The third page holds levels 21 to 24, so index 3 is the last level and only four
        // LevelItems are left in the grid; turning back fills it with ten again.
        Assert.Equal("24", levelSlect.levelItems[3].levelText.text);
        Assert.Equal(4, levelSlect.levelGrid.GetComponentsInChildren<LevelItem>().Length);
        Click(levelSlect.leftBtn);
        Assert.Equal(10, levelSlect.levelGrid.GetComponentsInChildren<LevelItem>().Length);
        Assert.True(levelSlect.rightBtn.gameObject.activeSelf);
    }

    [Fact]
    public void PlayingALevelCostsALife()
    {
        PopLevelSlect levelSlect = LevelSlect();
        Click(levelSlect.rightBtn);
        Click(levelSlect.rightBtn);
        Click(levelSlect.leftBtn);
        // Right, right, left lands on the second page, so its tenth item is level 20, whose scene
        // is "_20".
        Click(levelSlect.levelItems[9]);
        Assert.Equal("_20", SceneManager.GetActiveScene().name);
        // Starting the level spends a life, leaving four.
        Assert.Equal(4, DataManager.Instance.life);

        // With no lives, clicking a level keeps the first scene and opens PopLifeShop instead.
        DataManager.Instance.life = 0;
        Start();
        Click(LevelSlect().levelItems[0]);
        Assert.Equal(Scenes.FirstScene, SceneManager.GetActiveScene().name);
        Assert.NotNull(Object.FindObjectOfType<PopLifeShop>());
    }

    [Fact]
    public void LifeShopGivesLivesForAWatchedAd()
    {
        StartAd("vivo");
        DataManager.Instance.life = 0;
        Click(LevelSlect().levelItems[0]);
        PopLifeShop lifeShop = Object.FindObjectOfType<PopLifeShop>();
        Click(lifeShop.getlifeByAD);
        // The shop asks for reward 101, and lives stay at zero until the SDK reports onAdClick
        // with that same id. Then lives become 60, the shop closes and an interstitial is
        // requested with 2.
        Assert.Equal(new object[] { 101 }, Assert.Single(Calls("UShowReward")));
        Assert.Equal(0, DataManager.Instance.life);
        SDKMessage("onAdClick", "101");
        Assert.Equal(60, DataManager.Instance.life);
        Assert.False(lifeShop.gameObject.activeSelf);
        Assert.Equal(new object[] { 2 }, Assert.Single(Calls("UShowInterstitialAd")));
    }

    [Fact]
    public void StarsFollowTheTimePlayedAndTheBestIsKept()
    {
        GameUI gameUI = Level();
        Win(gameUI);
        Assert.Equal(3, DataManager.Instance.getStar(1));
        LevelStar levelStar = gameUI.GetComponent<LevelStar>();
        // curStar follows curTime: 61 gives two stars and 121 gives one.
        levelStar.curTime = 61;
        Assert.Equal(2, levelStar.curStar);
        levelStar.curTime = 121;
        Assert.Equal(1, levelStar.curStar);
        // Winning again with one star leaves the stored three, since only the best rating is kept.
        gameUI.OnVic();
        Assert.Equal(3, DataManager.Instance.getStar(1));

        Start();
        // The level select shows the stored rating as sprite Star3 for level 1 and Star0 for the
        // unplayed level 2.
        Assert.Equal("Star3", LevelSlect().levelItems[0].starImage.sprite.name);
        Assert.Equal("Star0", LevelSlect().levelItems[1].starImage.sprite.name);
    }

    [Fact]
    public void SoundMutesAndStaysMuted()
    {
        SoundManager soundManager = Object.FindObjectOfType<SoundManager>();
        AudioSource audioSource = soundManager.GetComponent<AudioSource>();
        Assert.True(audioSource.isPlaying);
        // ChangeStatus sets the sprite on the Image it is given, so a fresh MusicBtn object with
        // an Image is added for it.
        Image image = Scenes.Add("MusicBtn").AddComponent<Image>();
        soundManager.ChangeStatus(image);
        Assert.True(audioSource.mute);
        Assert.Equal("MusicOff", image.sprite.name);
        // While muted, one-shot sounds are not played.
        soundManager.overridePlayOneShot(SoundType.CLICK);
        Assert.Empty(Sounds());

        // Mute carries over the restart; toggling again unmutes, shows MusicOn and lets CLICK
        // through.
        Start();
        soundManager = Object.FindObjectOfType<SoundManager>();
        Assert.True(soundManager.GetComponent<AudioSource>().mute);
        image = Scenes.Add("MusicBtn").AddComponent<Image>();
        soundManager.ChangeStatus(image);
        Assert.Equal("MusicOn", image.sprite.name);
        soundManager.overridePlayOneShot(SoundType.CLICK);
        Assert.Equal(new[] { "CLICK" }, Sounds());
    }

    [Fact]
    public void TipShowsItsTextForAWhileEvenWhenPaused()
    {
        ShowTips showTips = Object.FindObjectOfType<ShowTips>();
        // With timeScale at 0 scaled time stops, so the tip's timing must not rest on it.
        Time.timeScale = 0;
        showTips.ShowMessage("hello");
        Text text = showTips.canvas.GetComponentInChildren<Text>();
        Assert.Equal("hello", text.text);
        // The text survives six frames and is gone after the seventh, leaving the canvas empty; a
        // destroyed Unity object converts to false.
        Scenes.Frames(6);
        Assert.True(text);
        Scenes.Frames(1);
        Assert.False(text);
        Assert.Equal(0, showTips.canvas.transform.childCount);
    }

    [Fact]
    public void ConsentShowsForTheOrientationUntilAgreed()
    {
        UsersPermission permission = Object.FindObjectOfType<UsersPermission>();
        // The landscape background shows by default; switching to portrait and starting again
        // picks the portrait one instead.
        Assert.True(permission.transform.Find("bgMask").gameObject.activeSelf);
        Assert.True(permission.transform.Find("BgLandscape").gameObject.activeSelf);
        Assert.False(permission.transform.Find("BgPortrait").gameObject.activeSelf);
        Screen.orientation = ScreenOrientation.Portrait;
        Start();
        permission = Object.FindObjectOfType<UsersPermission>();
        Assert.True(permission.transform.Find("BgPortrait").gameObject.activeSelf);
        Assert.False(permission.transform.Find("BgLandscape").gameObject.activeSelf);

        permission.OnClickPrivacyPolicy();
        permission.OnClickUserAgreement();
        // Each link click opens a URL, and the URLs are recorded in the order they were opened.
        Assert.Contains("privacy_game", Application.openedURLs[0]);
        Assert.Contains("user_agreement_game", Application.openedURLs[1]);
        // Agreeing hides the panel, and the choice lasts: after another Start the mask stays off.
        permission.OnClickAgree();
        Assert.False(permission.gameObject.activeSelf);
        Start();
        Assert.False(Object.FindObjectOfType<UsersPermission>().transform.Find("bgMask").gameObject.activeSelf);
    }
}
