/*
 * Bridges the game to native ad, login and quit calls on the Android activity. Awake sets Hide
 * when the platform isn't Android or the type isn't AD, and most wrappers then return at once.
 * Start reads the channel and sets up ad slots for it. AdShowRequest_Unity turns a request kind
 * and ID into one ShowAd call. OnADClick stores a callback that runs once when onAdClick gets tag
 * "101".
 */
using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// Request kinds; AdShowRequest_Unity maps each one to a concrete ADType depending on channel and
/// ID.
/// </summary>
[Serializable]
public enum ADSort
{
    BANNER,
    IMAGE,
    REWARD,
    FULLSCREENVIDEO
}

/// <summary>
/// Each value picks one native show method in ShowAd.
/// </summary>
public enum ADType
{
    NORMAL_1,
    NORMAL_2,
    NATIVE_1,
    NATIVE_2,
    NATIVE_MUL,
    BANNER ,
    BANNER_NATIVE,
    BANNER_TEMPLET,
    REWARD,
    FULLSCREENVIDEO
}
/// <summary>
/// Only AD, on Android, leaves native calls enabled; the type also picks the quit path in
/// Quit_UnityByType.
/// </summary>
public enum SDKType
{
    NORMAL,
    DEMO,
    AD
}


public class SDKManager : MonoBehaviour {
    private static SDKManager instance;
    [SerializeField]
    public SDKType m_SDKType = SDKType.NORMAL;
    private SDKManager()
    {
    }
    public static SDKManager Instance
    {
        get
        {
            // Fallback when no scene instance has woken yet: a new object of its own, whose Awake
            // runs at once with the default SDK type; a scene instance waking later destroys itself.
            if (!instance)
            {
                instance = new GameObject("SDKManager").AddComponent<SDKManager>();
            }
            return instance;
        }
    }


    /// <summary>
    /// ao is the current activity; every native call goes through it, and many also pass it as the
    /// first argument.
    /// </summary>
    private AndroidJavaClass ac = null;
    private AndroidJavaObject ao = null;

    /// <summary>
    /// When true, Update polls Escape and quits through Quit_UnityByType.
    /// </summary>
    [SerializeField]
    private bool UpdateToQuit = false;
    //横幅广告刷新时间
    [SerializeField]
    private float UpdateShowBannerTime;
    /// <summary>
    /// Seconds since the last banner request; UpdateShowBanner, ActiveBanner and an empty-tag close
    /// reset it.
    /// </summary>
    [HideInInspector]
    private float m_time = 0;
    /// <summary>
    /// Turned on and off by ActiveBanner; while on, Update refreshes the banner on a timer.
    /// </summary>
    [SerializeField]
    private bool IsUpdateShowBanner = false;

    /// <summary>
    /// Set once in Awake; while true, the wrappers skip the native side and queries return false.
    /// </summary>
    [HideInInspector]
    private bool Hide = false;
    //当前渠道
    [HideInInspector]
    public string Chanel;
    /// <summary>
    /// Set in Start for any channel outside the first branch; it changes how ID 1001 is shown and
    /// how quitting works.
    /// </summary>
    private bool cps = false;
    /// <summary>
    /// Reward callback kept until UnityCallBack runs it and clears it, or the next OnADClick
    /// replaces it.
    /// </summary>
    private Action curAction;
   
    void Awake()
    {
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            gameObject.name = "SDKManager";
        }
        else
        {
            // Destroy takes effect at the end of the frame, so the rest of Awake still runs on the
            // duplicate.
            Destroy(gameObject);
        }

        // Both conditions are needed for live ads: Android and SDK type AD.
        if(Application.platform != RuntimePlatform.Android || m_SDKType!=SDKType.AD)
        {
            Hide = true;
        }

        ac = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        ao = ac.GetStatic<AndroidJavaObject>("currentActivity");  

        if (null == ao)
        {
            Debug.Log("Current AndroidJavaObject is null");
        }
    }

    void Update()
    {
        if(IsUpdateShowBanner)
        {
            UpdateShowBanner();
        }
        
        if(UpdateToQuit)
        {
            if(Input.GetKeyDown(KeyCode.Escape))
            {
                Quit_UnityByType();
            }
        } 
    }

    void Start()
    {
        // Read before the Hide check, so a hidden build keeps the placeholder channel string from
        // GetChanel.
        Chanel = GetChanel();
        if(Hide)
        {
            return;
        }
        // This branch sets up native banner and native interstitial slots with four ad IDs each;
        // the others use plain banner and interstitial slots.
        if (Chanel.Contains("oppo"))
        {
            ULogin();
            UVerifiedInfo();
            UInitNativeBanner("OPPO_BANNER_AD_ID", "OPPO_BANNER_OPEN_ID", 1, 2);
            // The slot numbers given here (1, 2, 1001, 101) are the IDs later passed to
            // AdShowRequest_Unity, so each show call finds a slot made in Start.
            UInitMultipleNativeInterstitialAd(new string[]{ "OPPO_INTERSTITIAL1_AD_ID_1", "OPPO_INTERSTITIAL1_AD_ID_2", "OPPO_INTERSTITIAL1_AD_ID_3", "OPPO_INTERSTITIAL1_AD_ID_4" }, "OPPO_INTERSTITIAL1_OPEN_ID", 1, 2);
            UInitMultipleNativeInterstitialAd(new string[] { "OPPO_INTERSTITIAL2_AD_ID_1", "OPPO_INTERSTITIAL2_AD_ID_2", "OPPO_INTERSTITIAL2_AD_ID_3", "OPPO_INTERSTITIAL2_AD_ID_4" }, "OPPO_INTERSTITIAL2_OPEN_ID", 2, 2);
            UInitMultipleNativeInterstitialAd(new string[] { "OPPO_FULLSCREEN_AD_ID_1", "OPPO_FULLSCREEN_AD_ID_2", "OPPO_FULLSCREEN_AD_ID_3", "OPPO_FULLSCREEN_AD_ID_4" }, "OPPO_FULLSCREEN_OPEN_ID", 1001, 2);
            UInitReward("OPPO_REWARD_AD_ID", "OPPO_REWARD_OPEN_ID", 101, 2);
        }
        else
        {
                // Marks the non-native setup so AdShowRequest_Unity routes ID 1001 to a
                // full-screen video.
                cps = true;
                if(Chanel.Contains("2345"))
                {
                    UInitBanner("mix_banner", "CHANNEL_2345_BANNER_OPEN_ID", 1, 2);
                    UInitInterstitialAd("mix_1", "CHANNEL_2345_INTERSTITIAL1_OPEN_ID", 1, 2);
                    UInitInterstitialAd("mix_2", "CHANNEL_2345_INTERSTITIAL2_OPEN_ID", 2, 2);
                    UInitFullScreenVideo("mix_full", "CHANNEL_2345_FULLSCREEN_OPEN_ID", 1001, 2);
                    UInitReward("mix_reward", "CHANNEL_2345_REWARD_OPEN_ID", 101, 2);
                }
                else if(Chanel.Contains("7723"))
                {
                    UInitBanner("mix_banner", "CHANNEL_7723_BANNER_OPEN_ID", 1, 2);
                    UInitInterstitialAd("mix_1", "CHANNEL_7723_INTERSTITIAL1_OPEN_ID", 1, 2);
                    UInitInterstitialAd("mix_2", "CHANNEL_7723_INTERSTITIAL2_OPEN_ID", 2, 2);
                    UInitFullScreenVideo("mix_full", "CHANNEL_7723_FULLSCREEN_OPEN_ID", 1001, 2);
                    UInitReward("mix_reward", "CHANNEL_7723_REWARD_OPEN_ID", 101, 2);
                }
                else if (Chanel.Equals("爱奇艺"))
                {
                    UInitBanner("mix_banner", "IQIYI_BANNER_OPEN_ID", 1, 2);
                    UInitInterstitialAd("mix_1", "IQIYI_INTERSTITIAL1_OPEN_ID", 1, 2);
                    UInitInterstitialAd("mix_2", "IQIYI_INTERSTITIAL2_OPEN_ID", 2, 2);
                    UInitFullScreenVideo("mix_full", "IQIYI_FULLSCREEN_OPEN_ID", 1001, 2);
                    UInitReward("mix_reward", "IQIYI_REWARD_OPEN_ID", 101, 2);
                }
                else if (Chanel.Equals("233"))
                {
                    UInitBanner("mix_banner", "CHANNEL_233_BANNER_OPEN_ID", 1, 2);
                    UInitInterstitialAd("mix_1", "CHANNEL_233_INTERSTITIAL1_OPEN_ID", 1, 2);
                    UInitInterstitialAd("mix_2", "CHANNEL_233_INTERSTITIAL2_OPEN_ID", 2, 2);
                    UInitFullScreenVideo("mix_full", "CHANNEL_233_FULLSCREEN_OPEN_ID", 1001, 2);
                    UInitReward("mix_reward", "CHANNEL_233_REWARD_OPEN_ID", 101, 2);
                }
                else if (Chanel.Equals("美图"))
                {
                    // This channel also logs in, passing the activity, before the default slot
                    // setup.
                    ao.Call("ULogin", ao);
                    UInitBanner("mix_banner", "DEFAULT_BANNER_OPEN_ID", 1, 2);
                    UInitInterstitialAd("mix_1", "DEFAULT_INTERSTITIAL1_OPEN_ID", 1, 2);
                    UInitInterstitialAd("mix_2", "DEFAULT_INTERSTITIAL2_OPEN_ID", 2, 2);
                    UInitFullScreenVideo("mix_full", "DEFAULT_FULLSCREEN_OPEN_ID", 1001, 2);
                    UInitReward("mix_reward", "DEFAULT_REWARD_OPEN_ID", 101, 2);
                }
                else
                {
                    UInitBanner("mix_banner", "DEFAULT_BANNER_OPEN_ID", 1, 2);
                    UInitInterstitialAd("mix_1", "DEFAULT_INTERSTITIAL1_OPEN_ID", 1, 2);
                    UInitInterstitialAd("mix_2", "DEFAULT_INTERSTITIAL2_OPEN_ID", 2, 2);
                    UInitFullScreenVideo("mix_full", "DEFAULT_FULLSCREEN_OPEN_ID", 1001, 2);
                    UInitReward("mix_reward", "DEFAULT_REWARD_OPEN_ID", 101, 2);
                }
        }
        

    }

    /// <summary>
    /// The query wrappers below return false when hidden and otherwise the native boolean.
    /// </summary>
    public bool InterstitialAdHide(int param)
    {
        if (Hide)
        {
            return false;
        }
        return ao.Call<bool>("isInterstitialAdHide", param);
    }

    public bool InterstitialAdHide2(string adId, int param) {
        if (Hide)
        {
            return false;
        }
        return ao.Call<bool>("isInterstitialAdHide2", adId, param);
    }

    public bool isNativeInterstitialAdHide(int param) {
        if (Hide)
        {
            return false;
        }
        return ao.Call<bool>("isNativeInterstitialAdHide", param);
    }

    public bool isNativeInterstitialAdHide2(string adId, int param) {
        if (Hide)
        {
            return false;
        }
        return ao.Call<bool>("isNativeInterstitialAdHide2", adId, param);
    }

    public bool isRewardHide(int param) {
        if (Hide)
        {
            return false;
        }
        return ao.Call<bool>("isRewardHide",param);
    }

    /// <summary>
    /// Returns the literal "Null" when hidden instead of asking the native side.
    /// </summary>
    public string GetChanel() {
        if (Hide)
        {
            return "Null";
        }
        return ao.Call<string>("UChannel");
    }

    /// <summary>
    /// Init wrappers pass the activity, the ad ID, the open ID, the slot number and the limit
    /// straight through.
    /// </summary>
    private void UInitInterstitialAd(string adId, string openId, int param,int limit) {
        if (Hide)
        {
            return;
        }
        ao.Call("UInitInterstitialAd", ao, adId, openId, param,limit);
    }

    private void UInitInterstitialAd2(string adId, string openId, int param, int limit) {
        if (Hide)
        {
            return;
        }
        ao.Call("UInitInterstitialAd2", ao, adId, openId, param,limit);
    }

    private void UInitNativeInterstitialAd(string adId, string openId, int param,int limit) {
        if (Hide)
        {
            return;
        }
        ao.Call("UInitNativeInterstitialAd", ao, adId, openId, param,limit);
    }

    private void UInitNativeInterstitialAd2(string adId, string openId, int param,int limit) {
        if (Hide)
        {
            return;
        }
        ao.Call("UInitNativeInterstitialAd2", ao, adId, openId, param,limit);
    }

    /// <summary>
    /// Takes several ad IDs for one slot, sent as a Java string array.
    /// </summary>
    private void UInitMultipleNativeInterstitialAd(string[] adId, string openId, int param,int limit) {
        if (Hide)
        {
            return;
        }
        ao.Call("UInitMultipleNativeInterstitialAd", ao, adId, openId, param,limit);
    }

    private void initInterstitialAd2_Over(string adId) {
        if (Hide)
        {
            return;
        }
        ao.Call("initInterstitialAd2_Over", adId);
    }

    private void UInitFullScreenVideo(string adId, string openId, int param,int limit) {
        if (Hide)
        {
            return;
        }
        ao.Call("UInitFullScreenVideo", ao, adId, openId, param,limit);
    }

    private void UInitReward(string adId, string openId, int param,int limit) {
        if(Hide)
        {
            return;
        }
        ao.Call("UInitReward", ao, adId, openId, param,limit);
    }

    private void UInitBanner(string adId, string openId,int gravity,int limit) {
        if (Hide)
        {
            return;
        }
        ao.Call("UInitBanner", ao, adId, openId,gravity,limit);
    }

    private void UCloseBanner() {
        if (Hide)
        {
            return;
        }
        ao.Call("UCloseBanner");
    }

    private void UCloseNativeBanner() {
        if (Hide)
        {
            return;
        }
        ao.Call("UCloseNativeBanner");
    }

    private void UInitNativeTempletBanner(string adId, string openId, int gravity,int limit) {
        if (Hide)
        {
            return;
        }
        ao.Call("UInitNativeTempletBanner", ao, adId, openId,gravity,limit);
    }

    private void UInitNativeBanner(string adId, string openId, int gravity,int limit) {
        if (Hide)
        {
            return;
        }
        ao.Call("UInitNativeBanner", ao, adId, openId,gravity,limit);
    }

    private void UJump2Market() {
        if (Hide)
        {
            return;
        }
        ao.Call("UJump2Market");
    }

    public void UShowSplashAd() {
        if (Hide)
        {
            return;
        }
        ao.Call("UShowSplashAd");
    }

    public void UPopularize() {
        if (Hide)
        {
            return;
        }
        ao.Call("UPopularize");
    }

    public void UNativeLink() {
        if (Hide)
        {
            return;
        }
        ao.Call("UNativeLink", ao);
    }

    private void ShowToast(string msg)
    {
        if (Hide)
        {
            return;
        }
        ao.Call("showToast", msg);
    }

    /// <summary>
    /// hasParm chooses the native overload that receives the activity.
    /// </summary>
    public void ULogin(bool hasParm=false)
    {
        if(Hide)
        {
            return;
        }
        if (hasParm) {
            ao.Call("ULogin", ao);
        }
        else {
            ao.Call("ULogin");
        }
    }

    public void UVerifiedInfo(bool hasParm = false)
    {
        if (Hide)
        {
            return;
        }
        if (hasParm) {
            ao.Call("UVerifiedInfo", ao);
        }
        else {
            ao.Call("UVerifiedInfo");
        }
    }

    public void ULeisure(bool hasParm = false)
    {
        if (Hide)
        {
            return;
        }
        if (hasParm) {
            ao.Call("ULeisure", ao);
        }
        else {
            ao.Call("ULeisure");
        }
    }
    

    /// <summary>
    /// Maps one ADType to one native show method; Parm is the slot number and ADID is used only by
    /// the two "2" variants.
    /// </summary>
    private void ShowAd(ADType AD_TYPE,int Parm=0,string ADID="")
    {
        if (Hide)
        {
            return;
        }
        switch (AD_TYPE)
        {
            case ADType.NORMAL_1:
                ao.Call("UShowInterstitialAd", Parm);
                break;
            case ADType.NORMAL_2:
                ao.Call("UShowInterstitialAd2",ADID, Parm);
                break;
            case ADType.NATIVE_1:
                ao.Call("UShowNativeInterstitialAd", Parm);
                break;
            case ADType.NATIVE_2:
                ao.Call("UShowNativeInterstitialAd2",ADID,Parm);
                break;
            case ADType.NATIVE_MUL:
                ao.Call("UShowMultipleNativeInterstitialAd", Parm);
                break;
            case ADType.BANNER:
                ao.Call("UShowBanner");
                break;
            case ADType.BANNER_NATIVE:
                ao.Call("UShowNativeBanner");
                break;
            case ADType.BANNER_TEMPLET:
                ao.Call("UShowNativeTempletBanner");
                break;
            case ADType.REWARD:
                ao.Call("UShowReward",Parm);
                break;
            case ADType.FULLSCREENVIDEO:
                ao.Call("UShowFullScreenVideo", Parm);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Entry point for every ad display: it picks the concrete ad type from the sort, the channel
    /// and the ID.
    /// </summary>
    public void AdShowRequest_Unity(ADSort Sort, int ID=0,string AD_ID="")
    {
        // Logs before the Hide check, so it prints even when nothing is shown.
        print("AdShowRequest_Unity");
        if(Hide)
        {
            return;
        }
        // ID 1001 overrides the sort: with cps it shows UShowFullScreenVideo(1001), the slot made
        // by UInitFullScreenVideo; otherwise it becomes IMAGE, giving
        // UShowMultipleNativeInterstitialAd(1001), the slot made by
        // UInitMultipleNativeInterstitialAd.
        if (cps)
        {
            if (ID == 1001)
            {
                Sort = ADSort.FULLSCREENVIDEO;
            }
        }
        else
        {
            if (ID == 1001)
            {
                Sort = ADSort.IMAGE;
            }
        }
        switch (Sort)
        {
            case ADSort.BANNER:
                // oppo is matched with Contains, as in Start, so the show calls match the setup.
                if(Chanel.Contains("oppo"))
                {
                    ShowAd(ADType.BANNER_NATIVE);
                }
                else
                {
                    ShowAd(ADType.BANNER);
                }
                break;
            // Native channels show the multi-ID native interstitial and the rest show the normal
            // one, with the same slot ID.
            case ADSort.IMAGE:
                if (Chanel.Contains("oppo"))
                {
                    ShowAd(ADType.NATIVE_MUL,ID);
                }
                else
                {
                    ShowAd(ADType.NORMAL_1, ID);
                }
                break;
            case ADSort.REWARD:
                ShowAd(ADType.REWARD, ID);
                break;
            case ADSort.FULLSCREENVIDEO:
                ShowAd(ADType.FULLSCREENVIDEO, ID);
                break;
            default:
                Debug.LogError("This Sort is Undefine :" + Sort.ToString());
                break;
        }
    }

    /// <summary>
    /// The callback does not run here; it waits for onAdClick with tag "101".
    /// </summary>
    public void OnADClick(Action value)
    {
        curAction = value;
        if (m_SDKType == SDKType.AD)
        {
            // Slot 101 is the reward slot set up in Start, and its click tag is the one onAdClick
            // checks.
            AdShowRequest_Unity(ADSort.REWARD, 101);
        }
        else
        {
            // Without AD type, a tip is shown and the stored callback stays until replaced.
            FindObjectOfType<ShowTips>().ShowMessage("暂无资源");
        }

    }

    /// <summary>
    /// Waits time seconds (1.5 by default), then requests a banner.
    /// </summary>
    private IEnumerator ShowBanner(float time = 1.5f) {
        yield return new WaitForSeconds(time);
        AdShowRequest_Unity(ADSort.BANNER);
    }

    /// <summary>
    /// Refreshes the banner on a timer, e.g. with UpdateShowBannerTime 30 it asks for a new one
    /// about every 30 seconds while enabled.
    /// </summary>
    private void UpdateShowBanner()
    {
        m_time += Time.deltaTime;
        if(m_time>=UpdateShowBannerTime)
        {
            AdShowRequest_Unity(ADSort.BANNER);
            m_time = 0;
        }
    }

    /// <summary>
    /// Relies on Chanel being set by Start; closing uses the close call that matches the banner
    /// type set up for the channel.
    /// </summary>
    public void ActiveBanner(bool open)
    {
        if(open)
        {
            m_time = 0;
            AdShowRequest_Unity(ADSort.BANNER);
        }
        else
        {
            m_time = 0;
            if(!Chanel.Contains("oppo"))
            {
                UCloseBanner();
            }
            else
            {
                UCloseNativeBanner();
            }
            
        }
        // The refresh timer runs only while the banner is open.
        IsUpdateShowBanner = open;
    }


    /// <summary>
    /// Not gated by Hide; it fetches its own activity inside using, so the Java class reference is
    /// disposed.
    /// </summary>
    public void Quit_Unity()
    {
        print("SDKQuit");
        using (AndroidJavaClass AC = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject AO = AC.GetStatic<AndroidJavaObject>("currentActivity");

            if (AO != null)
            {
                AO.Call("UQuitGame", AO);
            }
        }
    }

    /// <summary>
    /// cps channels, except the one matched by the exact-name check, quit directly; other builds
    /// quit directly only for NORMAL and go through the native quit otherwise.
    /// </summary>
    public void Quit_UnityByType()
    {
        if(cps&&!Chanel.Equals("爱奇艺"))
        {
            Application.Quit();
            return;
        }
        switch (m_SDKType)
        {
            case SDKType.NORMAL:
                Application.Quit();
                break;
            case SDKType.DEMO:
                Quit_Unity();
                break;
            case SDKType.AD:
                Quit_Unity();
                break;
            default:
                Quit_Unity();
                break;
        }
     
    }




    private void onAdReady(object obj) {
    }

    /// <summary>
    /// Tags come as strings; anything else becomes null under as, matches no case and does nothing.
    /// </summary>
    private void onAdClose(object obj) {
        string tag = "";
        if (obj == null) {
            return;
        }
        tag = obj as string;
        switch (tag) {
            case "102":
                break;
            case "":
                // An empty-tag close restarts the banner timer, so the next refresh waits a full
                // interval.
                m_time = 0;
                break;
            default:
                break;
        }
    }

    private void onAdShow(object obj) {
    }

    private void onAdFailed(object obj) {
    }
    private void onAdClick(object obj) {
        string tag = "";
        if (obj == null) {
            return;
        }
        tag = obj as string;
        switch (tag) {
            // Matches the reward slot used by OnADClick and fires the stored callback.
            case "101":
                UnityCallBack();
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// Expects "tag_status": "101_0" shows a toast, while "101_1" or a message without exactly one
    /// underscore returns early.
    /// </summary>
    private void onShowMsg(object obj) {
        string response = "";
        if (obj == null) {
            return;
        }
        response = obj as string;
        string[] resultStatus = response.Split('_');
        if (resultStatus.Length != 2) {
            return;
        }
        if (resultStatus[1] == "1") {
            return;
        }
        string tag = resultStatus[0];
        switch (tag) {
            case "101":
                ShowToast("资源未准备好");
                break;
            default:
                break;
        }
    }



    private void UnityCallBack()
    {
        // Runs the callback once and clears it, so a repeated click message does not reward twice.
        if(curAction!=null)
        {          
            curAction();
        }
        curAction = null;
    }

}
