/*
 * A moving ladder. Each LateUpdate it slides curObj toward endPos while open and back toward
 * startPos otherwise, at smooth units per second. Switches set open through OnEventCallBack.
 * StartCountTime opens it and starts a 10-second countdown in Update, after which it closes.
 */
using UnityEngine;

public class PropsLadder : MonoBehaviour
{
    public Transform startPos;
    public Transform endPos;
    public Transform curObj;
    [HideInInspector]
    public bool open;
    public float smooth;
    [HideInInspector]
    public bool startCount;
    [HideInInspector]
    public float timeCount = 10;

    #region 方法
    private void LateUpdate()
    {
        if (open)//开则上升
        {
            // MoveTowards never overshoots. Example: smooth 2 with a 0.02 s frame moves 0.04, and
            // the last step stops exactly on endPos.
            if (curObj.position != endPos.position)
                curObj.transform.position = Vector3.MoveTowards(curObj.transform.position, endPos.position, Time.deltaTime * smooth);
        }
        else//关闭则回到初始状态
        {
            if (curObj.position != startPos.position)
                curObj.transform.position = Vector3.MoveTowards(curObj.transform.position, startPos.position, Time.deltaTime * smooth);
        }
    }
    public void OnEventCallBack(bool value)
    {
        open = value;
    }

    private void Update()
    {
        if (!startCount)
            return;

        timeCount -= Time.deltaTime;

        if (timeCount <= 0)
        {
            // ResetCountTime closes it again and stops the count, so the timer runs once per
            // StartCountTime.
            OnEventCallBack(false);
            ResetCountTime();
        }
    }

    public void StartCountTime()
    {
        startCount = true;
        timeCount = 10;
        OnEventCallBack(true);
    }

    public void ResetCountTime()
    {
        timeCount = 10;
        startCount = false;
        OnEventCallBack(false);
    }
    #endregion
}
