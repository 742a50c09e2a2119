/*
 * A level-select popup that pages through one set of level buttons. Start sets curPage to the
 * first page, fills levelItems from levelGrid's children and draws the buttons and arrows. The
 * arrow clicks move curPage, and UpdateStatus tells every LevelItem the page, hiding items after
 * index 3 on the last page. Update refreshes the arrows every frame. Picking a level spends a life
 * and loads scene "_" + value, or opens the life shop when none remain.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PopLevelSlect : MonoBehaviour
{
    public Sprite[] StarSprites;
    private int curPage;//当前页
    /// <summary>
    /// Pages run from 1 to 3; both bounds are enforced only by hiding the arrow buttons.
    /// </summary>
    private int maxPage = 3;//最大页
    private int firstPage = 1;//第一页
    public Transform levelGrid;//表格租价
    public LevelItem[] levelItems;//关卡按钮
    public Button leftBtn;//向左按钮
    public Button rightBtn;//向右按钮
    /// <summary>
    /// True only when curPage equals maxPage.
    /// </summary>
    private bool isTheLastPage//是否是最后一页
    {
        get
        {
            if (curPage != maxPage)
                return false;
            return true;
        }
    }
    private bool isTheFirstPage//是否是第一页
    {
        get
        {
            if (curPage != firstPage)
                return false;
            return true;
        }
    }
    #region 方法
    /// <summary>
    /// 点击向左按钮
    /// </summary>
    public void OnClickLeft()
    {
        // There is no range check here; UpdateArrow hides the left button on page 1, which keeps
        // curPage from going below it.
        curPage--;
        UpdateStatus();
    }

    /// <summary>
    /// 点击向右按钮
    /// </summary>
    public void OnClickRight()
    {
        curPage++;
        UpdateStatus();
    }

    /// <summary>
    /// 更新状态
    /// </summary>
    public void UpdateStatus()
    {
        for (int i = 0; i < levelItems.Length; i++)
        {
            levelItems[i].OnPageChanged(curPage);

            if (curPage == maxPage)
            {
                // On the last page only indices 0 to 3 stay visible; moving to an earlier page
                // reactivates every item.
                if (i > 3)
                {
                    levelItems[i].gameObject.SetActive(false);
                }
            }
            else
            {
                levelItems[i].gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
	/// 开始游戏
	/// </summary>
	/// <param name="value"> 场景索引</param>
	public void OnClickPlayGame(int value)
    {
        print("Select Level: " + value);
        SoundManager.Instance.overridePlayOneShot(SoundType.CLICK);
        if (DataManager.Instance.isHasLife)
        {
            // The life is spent before loading. Example: value 5 loads the scene named "_5".
            DataManager.Instance.useLife();
            SceneManager.LoadScene("_" + value);
        }
        else
        {
            FindObjectOfType<MainScence>().OpenLifeShop();
        }
    }

    /// <summary>
    /// 获取关卡按钮
    /// </summary>
    public void getLevelItems()
    {
        // There are ten slots, filled in child order.
        levelItems = new LevelItem[10];
        for (int k = 0; k < levelGrid.childCount; k++)
        {
            levelItems[k] = levelGrid.GetChild(k).GetComponent<LevelItem>();
        }
    }

    public void popHide()
    {
        this.gameObject.SetActive(false);
        // Closing also asks the SDK for an image ad.
        SDKManager.Instance.AdShowRequest_Unity(ADSort.IMAGE, 2);
    }

    /// <summary>
    /// 这是箭头按钮
    /// </summary>
    public void UpdateArrow()
    {
        if (isTheFirstPage)
        {
            leftBtn.gameObject.SetActive(false);
        }
        else
        {
            leftBtn.gameObject.SetActive(true);
        }
        if (isTheLastPage)
        {
            rightBtn.gameObject.SetActive(false);
        }
        else
        {
            rightBtn.gameObject.SetActive(true);
        }
    }
    private void Start()
    {
        curPage = firstPage;
        getLevelItems();
        UpdateStatus();
        UpdateArrow();
    }
    private void Update()
    {
        // Visibility of the arrows follows curPage every frame, not just after a click.
        UpdateArrow();
    }

    #endregion
}
