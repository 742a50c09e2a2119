using UnityEngine;

/// <summary>
/// The main menu's controller.
/// </summary>
public class MainScence : MonoBehaviour
{
    public PopLifeShop popLifeShop;//生命商店

    /// <summary>
    /// 打开生命商店
    /// </summary>
    public void OpenLifeShop()
    {
        popLifeShop.gameObject.SetActive(true);
    }
}
