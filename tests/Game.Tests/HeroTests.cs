/*
 * Loads level "_1" through GameTest's helpers and checks how the two heroes answer keys, contacts,
 * gems, hazards, the revive panel and the doors. xUnit builds a new instance for each test, so
 * every test gets a fresh game from GameTest's constructor and a freshly loaded level from this
 * one. Tests that need the AD build call StartAd and then Level again, and work on that local
 * GameUI instead of the field.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The heroes in level "_1": keys, contacts, gems, hazards, revive and doors.
/// </summary>
public class HeroTests : GameTest
{
    private readonly GameUI gameUI;

    public HeroTests()
    {
        gameUI = Level();
    }

    /// <summary>
    /// Reads the field, so after a test loads another level these still give the heroes of the
    /// first GameUI.
    /// </summary>
    private PlayerBase red
    {
        get { return gameUI.playerRed; }
    }

    private PlayerBase blue
    {
        get { return gameUI.playerBlue; }
    }

    [Fact]
    public void KeysWalkTurnAndStop()
    {
        // Landed first, because the test contrasts a release on the ground, which stops the hero,
        // with one in the air, which does not.
        Scenes.Land(red);
        Host.Press(KeyCode.D);
        Scenes.Frames(2);
        Assert.Equal(3f, red.rigidbody2.velocity.x);
        Assert.True(IsPlaying(red, "REDRUN"));
        Host.Release(KeyCode.D);
        Scenes.Frames(1);
        Assert.Equal(0f, red.rigidbody2.velocity.x);
        Assert.True(IsPlaying(red, "REDIDLE"));

        Host.Press(KeyCode.A);
        Scenes.Frames(1);
        Assert.Equal(-3f, red.rigidbody2.velocity.x);
        // The first child's x scale is -1 while facing left and returns to 1 on release, even in
        // the air.
        Assert.Equal(-1f, red.transform.GetChild(0).localScale.x);
        // Released in the air, the hero keeps its velocity.
        red.isGround = false;
        Host.Release(KeyCode.A);
        Scenes.Frames(1);
        Assert.Equal(-3f, red.rigidbody2.velocity.x);
        Assert.True(IsPlaying(red, "REDIDLE"));
        Assert.Equal(1f, red.transform.GetChild(0).localScale.x);

        // The arrow keys steer the blue hero; A, D and W steer the red one.
        Host.Press(KeyCode.RightArrow);
        Scenes.Frames(1);
        Assert.Equal(3f, blue.rigidbody2.velocity.x);
        Assert.True(IsPlaying(blue, "BLUERUN"));
    }

    [Fact]
    public void JumpsOnlyFromTheGround()
    {
        // Not yet landed, so W gives no upward velocity and no JUMP sound.
        Host.Press(KeyCode.W);
        Scenes.Frames(1);
        Host.Release(KeyCode.W);
        Assert.Equal(0f, red.rigidbody2.velocity.y);
        Assert.DoesNotContain("JUMP", Sounds());

        Scenes.Land(red);
        Host.Press(KeyCode.W);
        Scenes.Frames(1);
        Host.Release(KeyCode.W);
        Assert.Equal(6f, red.rigidbody2.velocity.y);
        Assert.Contains("JUMP", Sounds());

        // With velocity zeroed and no new landing, W gives y velocity 0 again, so a hero that has
        // jumped cannot jump again before it lands.
        red.rigidbody2.velocity = Vector2.zero;
        Host.Press(KeyCode.W);
        Scenes.Frames(1);
        Assert.Equal(0f, red.rigidbody2.velocity.y);
    }

    [Fact]
    public void GroundAndWallFromContacts()
    {
        GameObject floor = GameObject.Find("Floor");
        // The contact at (-2, 1) does not ground the hero, while the one at (-1.5, 0) with
        // faceRight 1 does and sets LastPOS to (-1.51, 0.51); that comparison relies on the stub's
        // approximate Vector2 Equals.
        Scenes.Contact(red, "OnCollisionEnter2D", floor, new Vector2(-2, 1));
        Assert.False(red.isGround);
        red.faceRight = 1;
        Scenes.Contact(red, "OnCollisionEnter2D", floor, new Vector2(-1.5f, 0));
        Assert.True(red.isGround);
        Assert.Equal(new Vector2(-1.51f, 0.51f), red.LastPOS);

        // Two points at the same x, one above the other, block moving right but not left, and
        // Move(true) then sets no x velocity.
        Scenes.Contact(red, "OnCollisionEnter2D", floor, new Vector2(-1.5f, 0), new Vector2(-1.5f, 1));
        Assert.False(red.canMoveRight);
        Assert.True(red.canMoveLeft);
        red.Move(true);
        Assert.Equal(0f, red.rigidbody2.velocity.x);
        // Leaving the floor lifts the block again.
        Scenes.Contact(red, "OnCollisionExit2D", floor);
        Assert.True(red.canMoveRight);

        // The same two points on the Box object block nothing.
        GameObject box = Scenes.Add("Box", null, "Box");
        Scenes.Contact(red, "OnCollisionEnter2D", box, new Vector2(-1.5f, 0), new Vector2(-1.5f, 1));
        Assert.True(red.canMoveRight);

        // The other hero is floor, but no safe spot for a revive.
        Scenes.Contact(red, "OnCollisionEnter2D", blue.gameObject, new Vector2(5, 0));
        Scenes.Contact(red, "OnCollisionStay2D", blue.gameObject, new Vector2(5, 0));
        Assert.Equal(new Vector2(-1.51f, 0.51f), red.LastPOS);
    }

    [Fact]
    public void GemsAndTasks()
    {
        Assert.False(gameUI.IsCurTaskOver(2));
        // The red hero does not take the blue gem, so task 2 stays open until the blue hero does.
        Enter(red, Tagged("DioBlue"));
        Assert.False(gameUI.IsCurTaskOver(2));
        GameObject blueGem = Tagged("DioBlue");
        Enter(blue, blueGem);
        Assert.False(blueGem.activeSelf);
        Assert.True(gameUI.IsCurTaskOver(2));
        // The taken gem is inactive; entering it again plays no second DIAMOND sound, as
        // Assert.Single checks.
        Enter(blue, blueGem);
        Assert.Single(Sounds(), "DIAMOND");

        Enter(blue, Tagged("DioRed"));
        Assert.False(gameUI.IsCurTaskOver(1));
        Enter(red, Tagged("DioRed"));
        Assert.True(gameUI.IsCurTaskOver(1));
        // The green gem counts for task 3 when the blue hero takes it; other tests have the red
        // hero take it.
        Enter(blue, Tagged("DioGreen"));
        Assert.True(gameUI.IsCurTaskOver(3));
    }

    [Fact]
    public void HazardsKillAndTheReviveCountsDown()
    {
        StartAd("vivo");
        GameUI gameUI = Level();
        // Each coloured hazard spares the hero of the other colour, so neither dies and no revive
        // panel shows; the plain Death hazard kills the blue hero.
        Enter(gameUI.playerRed, Tagged("DeathRed"));
        Enter(gameUI.playerBlue, Tagged("DeathBlue"));
        Assert.False(gameUI.Revive.activeSelf);
        Enter(gameUI.playerBlue, Tagged("Death"));
        Assert.True(gameUI.playerBlue.isDie);
        Enter(gameUI.playerRed, Tagged("DeathBlue"));
        Assert.True(gameUI.playerRed.isDie);
        // curPlayer is the red hero, the later of the two deaths.
        Assert.Same(gameUI.playerRed, gameUI.curPlayer);
        Assert.Contains("LOSE", Sounds());
        // A dead hero ignores movement keys.
        Host.Press(KeyCode.D);
        Scenes.Frames(2);
        Assert.Equal(0f, gameUI.playerRed.rigidbody2.velocity.x);
        Host.Release(KeyCode.D);

        Revive revive = gameUI.GetComponent<Revive>();
        Assert.True(gameUI.Revive.activeSelf);
        // The count starts at 9 and reads 7 after 20 frames; the give-up button shows between 20
        // and 40 frames.
        Assert.Equal("9", revive.LastCount.text);
        Scenes.Frames(20);
        Assert.Equal("7", revive.LastCount.text);
        Assert.False(revive.GiveUpBtn.gameObject.activeSelf);
        Scenes.Frames(20);
        Assert.True(revive.GiveUpBtn.gameObject.activeSelf);
        Scenes.Frames(50);
        // At 0, after 90 frames, the lose panel replaces the revive panel and one interstitial ad
        // is requested, with argument 1.
        Assert.Equal("0", revive.LastCount.text);
        Assert.False(gameUI.Revive.activeSelf);
        Assert.True(gameUI.LosePanel.activeSelf);
        Assert.Equal(new object[] { 1 }, Assert.Single(Calls("UShowInterstitialAd")));
    }

    [Fact]
    public void ReviveByAd()
    {
        Scenes.Land(red);
        Enter(red, Tagged("DeathBlue"));
        LevelStar levelStar = gameUI.GetComponent<LevelStar>();
        // Dying stops the level timer, so curTime holds through five frames.
        float stopped = levelStar.curTime;
        Scenes.Frames(5);
        Assert.Equal(stopped, levelStar.curTime);
        Button reviveBtn = gameUI.Revive.transform.Find("ReviveBtn").GetComponent<Button>();
        // On the non-AD build the revive button only shows a tip, and the hero stays dead.
        reviveBtn.onClick.Invoke();
        Assert.Equal("暂无资源", Object.FindObjectOfType<ShowTips>().canvas.GetComponentInChildren<Text>().text);
        Assert.True(red.isDie);

        StartAd("vivo");
        GameUI adUI = Level();
        PlayerBase player = adUI.playerRed;
        Scenes.Land(player);
        Vector2 lastPOS = player.LastPOS;
        Enter(player, Tagged("DeathBlue"));
        // The body is moved away so that the revive can be seen to put it back at the LastPOS
        // recorded when it landed.
        player.transform.position = new Vector2(9, -9);
        adUI.Revive.transform.Find("ReviveBtn").GetComponent<Button>().onClick.Invoke();
        Assert.True(player.isDie);
        // The click alone does not revive; the onAdClick message with "101" does, then the panel
        // closes and the timer runs again.
        SDKMessage("onAdClick", "101");
        Assert.False(player.isDie);
        Assert.Equal(lastPOS, (Vector2)player.transform.position);
        Assert.False(adUI.Revive.activeSelf);
        levelStar = adUI.GetComponent<LevelStar>();
        stopped = levelStar.curTime;
        Scenes.Frames(5);
        Assert.True(levelStar.curTime > stopped);
    }

    [Fact]
    public void DoorsOpenForTheirHeroAndBothWin()
    {
        GameObject redDoor = Tagged("VicRed");
        // Without the red gem the red door does not open and the hero is not counted as arrived.
        Enter(red, redDoor);
        Assert.False(IsPlaying(redDoor.transform, "VicRed"));
        Assert.False(red.isVic);
        Enter(red, Tagged("DioRed"));
        Enter(red, redDoor);
        Assert.True(IsPlaying(redDoor.transform, "VicRed"));
        Assert.True(red.isVic);
        // Leaving plays the door's VicRed2 state and clears isVic.
        Scenes.Trigger(red, "OnTriggerExit2D", redDoor);
        Assert.True(IsPlaying(redDoor.transform, "VicRed2"));
        Assert.False(red.isVic);

        // Both in, but the green gem is left.
        Enter(blue, Tagged("DioBlue"));
        Enter(red, redDoor);
        Enter(blue, Tagged("VicBlue"));
        // Eleven frames, the wait a win needs below, and still no win panel.
        Scenes.Frames(11);
        Assert.False(gameUI.VicPanel.activeSelf);

        // Never while the revive panel shows, whichever hero arrives second.
        Enter(red, Tagged("DioGreen"));
        Enter(red, Tagged("Death"));
        Enter(blue, Tagged("VicBlue"));
        Scenes.Frames(11);
        Assert.False(gameUI.VicPanel.activeSelf);
        // getStar(1) stays 0, so nothing was recorded.
        Assert.Equal(0, DataManager.Instance.getStar(1));
        Scenes.Trigger(red, "OnTriggerExit2D", redDoor);
        // While the revive panel shows, the red hero entering its door again is not counted.
        Enter(red, redDoor);
        Assert.False(red.isVic);
        gameUI.Revive.SetActive(false);

        // The blue hero arrives second.
        Enter(red, redDoor);
        Enter(blue, Tagged("VicBlue"));
        // With both heroes in, the red hero's object is deactivated and VicRedRun plays VicRunRed;
        // the win panel appears after more than 9 frames and by 11, with the VIC sound.
        Assert.False(red.gameObject.activeSelf);
        Assert.True(IsPlaying(Tagged("VicRedRun").transform, "VicRunRed"));
        Scenes.Frames(9);
        Assert.False(gameUI.VicPanel.activeSelf);
        Scenes.Frames(2);
        Assert.True(gameUI.VicPanel.activeSelf);
        Assert.Contains("VIC", Sounds());
    }

    [Fact]
    public void TheRedHeroArrivingSecondWins()
    {
        Enter(red, Tagged("DioRed"));
        Enter(blue, Tagged("DioBlue"));
        Enter(blue, Tagged("DioGreen"));
        Enter(blue, Tagged("VicBlue"));
        // The blue door plays its VicBlue state as the blue hero arrives first.
        Assert.True(IsPlaying(Tagged("VicBlue").transform, "VicBlue"));
        Enter(red, Tagged("VicRed"));
        Scenes.Frames(11);
        Assert.True(gameUI.VicPanel.activeSelf);
    }
}
