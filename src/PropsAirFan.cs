/*
 * An air fan whose colliders take their tag from PropsBase. Players push against it in
 * OnTriggerStay2D. Show and Hide play the animation and turn every collider on or off, so a hidden
 * fan stops pushing. StartCountTime starts a 10-second countdown that Update runs down before
 * hiding the fan and stopping.
 */
using UnityEngine;

public class PropsAirFan : PropsBase
{
    #region 枚举
    /// <summary>
    /// 道具风扇类型的枚举
    /// </summary>
    public enum AirFanDirect
    {
        UP,
        DOWN,
        RIGHT,
        LEFT
    }
    #endregion
    #region 变量
    private Animator animator;
    public bool StartToShow;
    public AirFanDirect fanDirect;
    public float curForce;
    [HideInInspector]
    public bool startCount;
    [HideInInspector]
    public float timeCount = 10;
    #endregion
    #region 方法
    private void Awake()
    {
        // Runs first so collider2Ds is filled before Show or Hide turns the colliders on or off.
        base.Awake();
        animator = GetComponent<Animator>();
        if (StartToShow)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    /// <summary>
	/// 播放显示的动画
	/// </summary>
	public void Show()
    {
        animator.Play("Show");
        isCollider2DEnable(true);
    }

    /// <summary>
    /// 播放隐藏动画
    /// </summary>
    public void Hide()
    {
        animator.Play("Hide");
        isCollider2DEnable(false);
    }

    private void Update()
    {
        if (!startCount)
            return;

        timeCount -= Time.deltaTime;

        if (timeCount <= 0)
        {
            // ResetCountTime hides the fan too and resets the timer to 10 for the next
            // StartCountTime.
            Hide();
            ResetCountTime();
        }
    }

    public void StartCountTime()
    {
        startCount = true;
        timeCount = 10;
    }
    public void ResetCountTime()
    {
        timeCount = 10;
        startCount = false;
        Hide();
    }

    /// <summary>
	/// 开关回调
	/// </summary>
	public void OnEventCallBack(bool value)
    {
        // Switching off also cancels a running countdown.
        if (value)
            Show();
        else
            ResetCountTime();
    }
    #endregion
}
