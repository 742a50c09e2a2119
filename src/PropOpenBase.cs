/*
 * The base for switches that open ladders or air fans. Subclasses tag their colliders in Start
 * through AddTags so that players and boxes recognise them. Players and boxes then call
 * OnEventCallBack with on or off. It plays Show or Hide, then forwards the value to the linked
 * ladders or fans. The arrays come first when they are not empty, then the single link, then the
 * first object found in the scene.
 */
using UnityEngine;

public class PropOpenBase : MonoBehaviour
{
    #region 枚举
    public enum PropsOpenType
    {
        LADDER,
        AIR_FUN
    }
    #endregion
    #region 变量
    public PropsOpenType openType;
    public PropsLadder propsLadder;
    public PropsAirFan propsAirFan;
    public PropsLadder[] propsLadders;
    public PropsAirFan[] propsAirFans;
    public bool startToShow;
    [HideInInspector]
    public Animator animator;
    [HideInInspector]
    public Collider2D[] collider2Ds;
    #endregion
    #region 方法
    public void Awake()
    {
        animator = GetComponent<Animator>();
    }
    /// <summary>
	/// 播放显示的动画
	/// </summary>
	public virtual void Show()
    {
        // With no Animator on the object, the animation is skipped.
        if (animator)
            animator.Play("Show");
    }

    /// <summary>
    /// 播放隐藏动画
    /// </summary>
    public virtual void Hide()
    {
        if (animator)
            animator.Play("Hide");

    }
    /// <summary>
    /// 添加触发标签加载
    /// </summary>
    /// <param name="tag"></param>
    public virtual void AddTags(string tag)
    {
        // GetComponentsInChildren also returns colliders on this object itself, so the switch's
        // own collider gets the tag too.
        collider2Ds = GetComponentsInChildren<Collider2D>();
        if (collider2Ds == null)
            return;
        if (collider2Ds.Length.Equals(0))
            return;
        for (int i = 0; i < collider2Ds.Length; i++)
        {
            collider2Ds[i].tag = tag;
        }
    }

    /// <summary>
    /// 当一个触发器第一次被进入时的响应回调函数
    /// </summary>
    public virtual void OnEventCallBack(bool value)
    {
        if (value)
            Show();
        else
            Hide();
        if (this.openType == PropsOpenType.LADDER)
        {
            if (propsLadders != null)
            {
                if (!propsLadders.Length.Equals(0))
                {
                    // Array ladders get open set directly, while the single and scene fallbacks go
                    // through PropsLadder.OnEventCallBack, which sets the same field.
                    for (int i = 0; i < propsLadders.Length; i++)
                        propsLadders[i].open = value;
                    // Returning here keeps the single link and the scene fallback from also being
                    // switched.
                    return;
                }
            }
            if (propsLadder != null)
                propsLadder.OnEventCallBack(value);
            else
                FindObjectOfType<PropsLadder>().OnEventCallBack(value);
        }
        else if (this.openType == PropsOpenType.AIR_FUN)
        {
            if (propsAirFans != null)
            {
                if (!propsAirFans.Length.Equals(0))
                {
                    for (int i = 0; i < propsAirFans.Length; i++)
                        propsAirFans[i].OnEventCallBack(value);
                    return;
                }
            }
            if (propsAirFan != null)
                propsAirFan.OnEventCallBack(value);
            else
                FindObjectOfType<PropsAirFan>().OnEventCallBack(value);
        }
    }
    #endregion
}
