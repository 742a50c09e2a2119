/*
 * Checks which activity calls SDKManager makes for each channel, and that none are made off an AD
 * build. StartAd starts the game on an AD build with the given channel. Calls returns the argument
 * arrays recorded for one activity method, and SDKMessage feeds a callback back in as the SDK
 * would. The tests look the manager up anew through SDK() after every start.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// SDKManager on an AD build for Android, and outside one.
/// </summary>
public class SDKTests : GameTest
{
    private static SDKManager SDK()
    {
        return Object.FindObjectOfType<SDKManager>();
    }

    [Theory]
    [InlineData("oppo", "UInitNativeBanner", "OPPO_BANNER_OPEN_ID", 1)]
    [InlineData("m2345", "UInitBanner", "CHANNEL_2345_BANNER_OPEN_ID", 0)]
    [InlineData("7723m", "UInitBanner", "CHANNEL_7723_BANNER_OPEN_ID", 0)]
    [InlineData("爱奇艺", "UInitBanner", "IQIYI_BANNER_OPEN_ID", 0)]
    [InlineData("233", "UInitBanner", "CHANNEL_233_BANNER_OPEN_ID", 0)]
    [InlineData("美图", "UInitBanner", "DEFAULT_BANNER_OPEN_ID", 1)]
    [InlineData("1233", "UInitBanner", "DEFAULT_BANNER_OPEN_ID", 0)]
    public void SetupByChannel(string channel, string banner, string openId, int logins)
    {
        StartAd(channel);
        Assert.Equal(channel, SDK().Chanel);
        // The first row's channel initialises a native banner and the others a plain one; the
        // banner's open id is the third argument, and an unlisted channel such as 1233 gets
        // DEFAULT_BANNER_OPEN_ID.
        Assert.Equal(openId, Assert.Single(Calls(banner))[2]);
        // ULogin is called once for two of the channels and never for the rest.
        Assert.Equal(logins, Calls("ULogin").Length);
        // Every channel makes a single UInitReward call carrying 101 and 2 as its fourth and fifth
        // arguments.
        Assert.Equal(new object[] { 101, 2 }, new[] { Assert.Single(Calls("UInitReward"))[3], Calls("UInitReward")[0][4] });
    }

    [Fact]
    public void ShowRequestsBySortAndChannel()
    {
        StartAd("oppo");
        // Each ADSort maps to its own activity call, and the id passes through as the only
        // argument.
        SDK().AdShowRequest_Unity(ADSort.BANNER);
        SDK().AdShowRequest_Unity(ADSort.IMAGE, 1001);
        SDK().AdShowRequest_Unity(ADSort.REWARD, 101);
        SDK().AdShowRequest_Unity(ADSort.FULLSCREENVIDEO, 7);
        Assert.Single(Calls("UShowNativeBanner"));
        Assert.Equal(new object[] { 1001 }, Assert.Single(Calls("UShowMultipleNativeInterstitialAd")));
        Assert.Equal(new object[] { 101 }, Assert.Single(Calls("UShowReward")));
        Assert.Equal(new object[] { 7 }, Assert.Single(Calls("UShowFullScreenVideo")));

        StartAd("vivo");
        SDK().AdShowRequest_Unity(ADSort.BANNER);
        // On this channel the id picks the call: IMAGE with 2 goes to the interstitial, while
        // IMAGE with 1001 goes to the full-screen video.
        SDK().AdShowRequest_Unity(ADSort.IMAGE, 2);
        SDK().AdShowRequest_Unity(ADSort.IMAGE, 1001);
        Assert.Single(Calls("UShowBanner"));
        Assert.Equal(new object[] { 2 }, Assert.Single(Calls("UShowInterstitialAd")));
        Assert.Equal(new object[] { 1001 }, Assert.Single(Calls("UShowFullScreenVideo")));

        // The channel string with the _m suffix still takes the native banner and the multiple
        // native interstitial.
        StartAd("oppo_m");
        SDK().AdShowRequest_Unity(ADSort.BANNER);
        SDK().AdShowRequest_Unity(ADSort.IMAGE, 2);
        Assert.Single(Calls("UShowNativeBanner"));
        Assert.Equal(new object[] { 2 }, Assert.Single(Calls("UShowMultipleNativeInterstitialAd")));
    }

    [Fact]
    public void BannerOpensClosesAndRefreshes()
    {
        StartAd("oppo");
        SDK().ActiveBanner(true);
        Assert.Single(Calls("UShowNativeBanner"));
        Scenes.Frames(3);
        // After showing, the banner refreshes: three more frames bring the count to four show
        // calls. Closing stops the refresh, so the count holds at four.
        Assert.Equal(4, Calls("UShowNativeBanner").Length);
        SDK().ActiveBanner(false);
        Assert.Single(Calls("UCloseNativeBanner"));
        Scenes.Frames(3);
        Assert.Equal(4, Calls("UShowNativeBanner").Length);

        StartAd("vivo");
        SDK().ActiveBanner(false);
        Assert.Single(Calls("UCloseBanner"));
    }

    [Fact]
    public void QuitByType()
    {
        // One channel quits through Application.Quit and another through the activity's UQuitGame;
        // a NORMAL build on another platform quits directly.
        StartAd("vivo");
        SDK().Quit_UnityByType();
        Assert.True(Application.quitRequested);
        Assert.Empty(Calls("UQuitGame"));

        StartAd("爱奇艺");
        SDK().Quit_UnityByType();
        Assert.False(Application.quitRequested);
        Assert.Single(Calls("UQuitGame"));

        Application.platform = RuntimePlatform.LinuxPlayer;
        Scenes.sdkType = SDKType.NORMAL;
        Start();
        SDK().Quit_UnityByType();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void RewardRunsOnceAndNotReadyToasts()
    {
        StartAd("vivo");
        int rewards = 0;
        // The reward callback runs only for an onAdClick carrying the shown id 101, and only once.
        SDK().OnADClick(() => rewards++);
        Assert.Equal(new object[] { 101 }, Assert.Single(Calls("UShowReward")));
        SDKMessage("onAdClick", "102");
        Assert.Equal(0, rewards);
        SDKMessage("onAdClick", "101");
        SDKMessage("onAdClick", "101");
        Assert.Equal(1, rewards);

        // onShowMsg toasts only for the id with suffix _0; suffix _1 or no suffix shows nothing.
        SDKMessage("onShowMsg", "101_1");
        SDKMessage("onShowMsg", "101");
        Assert.Empty(Calls("showToast"));
        SDKMessage("onShowMsg", "101_0");
        Assert.Equal(new object[] { "资源未准备好" }, Assert.Single(Calls("showToast")));
    }

    [Fact]
    public void OutsideAdBuildsNothingReachesTheActivity()
    {
        // On Android without an AD build, GetChanel reports "Null" and none of these calls reach
        // the activity.
        Application.platform = RuntimePlatform.Android;
        Start("oppo");
        Assert.Equal("Null", SDK().GetChanel());
        SDK().ActiveBanner(false);
        SDK().ActiveBanner(true);
        SDK().AdShowRequest_Unity(ADSort.IMAGE, 1);
        SDK().ULogin(true);
        Assert.False(SDK().isRewardHide(101));
        Scenes.Frames(2);
        Assert.Empty(Host.activity.calls);

        // Read before any scene instance wakes.
        Host.Reset();
        // SDKManager.Instance returns the same object on each read, and its request makes no
        // activity call.
        SDKManager.Instance.AdShowRequest_Unity(ADSort.IMAGE, 1);
        Assert.Same(SDKManager.Instance, SDKManager.Instance);
        Assert.Empty(Host.activity.calls);
    }
}
