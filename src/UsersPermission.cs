/*
 * Shows a consent panel until the user agrees. A PlayerPrefs flag of 0 shows the mask and a
 * background matched to the orientation; agreeing stores 1 and hides the panel, so later launches
 * skip it.
 */
using UnityEngine;

public class UsersPermission : MonoBehaviour {

    private GameObject bgMask;
    private GameObject bgPortrait;
    private GameObject bgLandscape;
    private const string UsersPermissionConst = "UsersPermission";

    void Awake()
    {
        // Find returns null for a missing child, so these names must match the hierarchy or Awake
        // throws.
        bgMask=transform.Find("bgMask").gameObject;
        bgPortrait = transform.Find("BgPortrait").gameObject;
        bgLandscape = transform.Find("BgLandscape").gameObject;
    }

    void Start()
    {
        print(Screen.orientation);
        if(PlayerPrefs.GetInt(UsersPermissionConst,0)==0)
        {
            bgMask.SetActive(true);
            if(Screen.orientation==ScreenOrientation.Landscape)
            {
                bgLandscape.SetActive(true);
            }
            else if(Screen.orientation == ScreenOrientation.Portrait)
            {
                bgPortrait.SetActive(true);
            }
            else
            {
                // Any other orientation, such as upside-down portrait or landscape right, uses the
                // landscape background.
                bgLandscape.SetActive(true);
            }
        }
    }

    public void OnClickAgree()
    {
        gameObject.SetActive(false);
        PlayerPrefs.SetInt(UsersPermissionConst,1);
    }

    public void OnClickDisAgree()
    {
        print("ApplicationQuit");
    }

    /// <summary>
    /// Opens the privacy policy page in the system browser; the next handler opens the user
    /// agreement the same way.
    /// </summary>
    public void OnClickPrivacyPolicy()
    {
        Application.OpenURL("http://203.0.113.10:8001/privacy/privacy_game.html");
    }

    public void OnClickUserAgreement()
    {
        Application.OpenURL("http://203.0.113.10:8001/privacy/user_agreement_game.html");
    }

}
