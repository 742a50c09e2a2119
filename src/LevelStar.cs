using UnityEngine;

/// <summary>
/// Counts the seconds played in the level; the fewer, the more stars.
/// </summary>
public class LevelStar : MonoBehaviour
{
    #region 变量
    public float threeStarTime = 60;//三星时间上限
    public float twoStarTime = 120;//两星时间上限
    [HideInInspector]
    public float curTime;
    private bool isCount;
    #endregion

    #region 方法
    private void Start()
    {
        StartCount();
    }

    private void Update()
    {
        if (isCount)
        {
            curTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// Goes on from where the count stopped.
    /// </summary>
    public void StartCount()
    {
        isCount = true;
    }

    public void StopCount()
    {
        isCount = false;
    }

    /// <summary>
    /// 3 up to threeStarTime, 2 up to twoStarTime, else 1.
    /// </summary>
    public int curStar
    {
        get
        {
            if (curTime <= threeStarTime)
                return 3;
            if (curTime <= twoStarTime)
                return 2;
            return 1;
        }
    }
    #endregion
}
