/*
 * A life shop popup. Its button asks SDKManager to show an ad, and the callback calls addLife with
 * 60 and then closes the popup, which requests an image ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopLifeShop : MonoBehaviour
{
    public Button getlifeByAD;

    private void Start()
    {
        //广告跳转
        getlifeByAD.onClick.AddListener(()=> 
        {
            SDKManager.Instance.OnADClick(getlifeByAD_CallBack);
        });
    }
    private void getlifeByAD_CallBack() 
    {
        DataManager.Instance.addLife(60);
        popHide();
    }
    
    public void popHide()
    {
        this.gameObject.SetActive(false);
        SDKManager.Instance.AdShowRequest_Unity(ADSort.IMAGE, 2);
    }
}
