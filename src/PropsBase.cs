/*
 * A shared base for props. Awake tags every collider on this object and its children with the name
 * of curType. isCollider2DEnable turns all of those colliders on or off together.
 */
using UnityEngine;

public class PropsBase : MonoBehaviour
{
    public PropsType curType;
    public Collider2D[] collider2Ds;

    #region 方法
    public void Awake()
    {
        Init();
    }
    protected void Init()
    {
        collider2Ds = GetComponentsInChildren<Collider2D>();
        if (collider2Ds == null)
            return;
        if (collider2Ds.Length.Equals(0))
            return;
        for (int i = 0; i < collider2Ds.Length; i++)
        {
            // Example: curType AIR_FUN gives the tag "AIR_FUN", which PlayerBase matches; the tag
            // must exist in Unity's tag list.
            collider2Ds[i].tag = curType.ToString();
        }
    }

    /// <summary>
    /// 是否可用
    /// </summary>
    /// <param name="value"></param>
    protected void isCollider2DEnable(bool value)
    {
        for (int i = 0; i < collider2Ds.Length; i++)
        {
            collider2Ds[i].enabled = value;
        }
    }
    #endregion
}
