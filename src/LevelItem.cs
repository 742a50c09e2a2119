using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One of the level grid's ten buttons; it stands for its place in the grid on the current page.
/// </summary>
public class LevelItem : MonoBehaviour
{
    #region 变量
    public Text levelText;//关卡数字
    public Image starImage;//星星图片
    private int level;
    private PopLevelSlect popLevelSlect;
    #endregion

    #region 方法
    private void Awake()
    {
        popLevelSlect = GetComponentInParent<PopLevelSlect>();
        GetComponent<Button>().onClick.AddListener(() =>
        {
            popLevelSlect.OnClickPlayGame(level);
        });
    }

    /// <summary>
    /// Example: page 2, third button, level 13.
    /// </summary>
    public void OnPageChanged(int page)
    {
        level = (page - 1) * 10 + transform.GetSiblingIndex() + 1;
        levelText.text = level.ToString();
        starImage.sprite = popLevelSlect.StarSprites[DataManager.Instance.getStar(level)];
    }
    #endregion
}
