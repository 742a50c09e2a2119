/*
 * Starts and stops a group of child ObiItem platforms together. Start collects the items,
 * OnobiItemsMove sets every item's reverse flag and then the shared move flag, and
 * OnobiItemsMovePause clears that flag. Each item reads the flag every frame.
 */
using UnityEngine;

public class Obi : MonoBehaviour
{
    public bool move;
    public ObiItem[] obiItems;
    #region 方法
    private void Awake()
    {
        move = false;
    }
    void Start()
    {
        // Collected once, so an ObiItem added under this object later is not steered by these
        // calls.
        obiItems = GetComponentsInChildren<ObiItem>();
    }

    /// <summary>
    /// 方法
    /// </summary>
    /// <param name="reverse">是否返回</param>
    public void OnobiItemsMove(bool reverse)
    {
        if (reverse)
        {
            for (int i = 0; i < obiItems.Length; i++)
            {
                obiItems[i].reverse = true;
            }
        }
        else
        {
            for (int i = 0; i < obiItems.Length; i++)
            {
                obiItems[i].reverse = false;
            }
        }
        // Set only after every reverse flag is written, so on their next Update all items move the
        // same chosen way.
        move = true;
    }

    /// <summary>
    /// 暂停障碍物移动
    /// </summary>
    public void OnobiItemsMovePause()
    {
        move = false;
    }
    #endregion
}
