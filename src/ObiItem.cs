/*
 * Slides one platform along a single world axis while its parent Obi's move flag is set. Update
 * moves curValue by smooth per second, down when reverse is set and up otherwise, and clamps it to
 * the range 0 to maxValue. It then passes the size of the change to OnItemMove, which picks the
 * world direction from curDirect and from whether startReverse and reverse differ. curValue
 * therefore works as the platform's offset along its track, so pausing and resuming keeps it
 * within its range.
 */
using UnityEngine;

public class ObiItem : MonoBehaviour
{
    #region 枚举
    public enum ObiDirect
    {
        LANDSCAPE,
        PORTAIT
    }
    #endregion
    #region 参数
    public ObiDirect curDirect;//当前障碍方向
    public bool startReverse;//开始是朝反方向的
    [HideInInspector]
    public bool reverse;//反转方向
    public float smooth;//平滑值
    public float maxValue;//平移最大值
    public float curValue;//当前平移值
    private Obi obi;
    #endregion
    #region 方法
    private void Start()
    {
        // Update reads obi.move every frame, so the item must sit under an Obi in the hierarchy.
        obi = GetComponentInParent<Obi>();
    }
    private void Update()
    {
        if (obi.move)
        {
            // Saved before stepping so the move below is the clamped change, not the raw smooth *
            // deltaTime.
            float lastValue = curValue;
            if (reverse)
            {
                curValue -= Time.deltaTime * smooth;
            }
            else
            {
                curValue += Time.deltaTime * smooth;
            }
            // 范围限制
            if (curValue <= 0)
            {
                curValue = 0;
            }
            else if (curValue >= maxValue)
            {
                // Example: maxValue 3, curValue 2.95, smooth 1 and a 0.1 s frame give 3.05, which
                // is clamped to 3, so this frame moves the platform 0.05.
                curValue = maxValue;
            }
            // The platform moves as far as curValue changed, so the frame that reaches an end moves
            // only up to it and one resting at an end does not move.
            if (curValue != lastValue)
            {
                OnItemMove(Mathf.Abs(curValue - lastValue));
            }
        }
    }
    /// <summary>
    /// step is never negative; the sign comes from the direction vector picked here, and the move
    /// is in world space, so parent rotation does not change it.
    /// </summary>
    private void OnItemMove(float step)
    {
        switch (curDirect)
        {
            case ObiDirect.LANDSCAPE:
                // startReverse flips the mapping. When it is set, reverse false moves right and
                // reverse true moves left. When it is not set, the pairing is the other way round.
                // PORTAIT below does the same with up and down.
                if (startReverse)
                {
                    if (!reverse)
                    {
                        transform.Translate(Vector2.right * step, Space.World);
                    }
                    else
                    {
                        transform.Translate(Vector2.left * step, Space.World);
                    }
                }
                else
                {
                    if (reverse)
                    {
                        transform.Translate(Vector2.right * step, Space.World);
                    }
                    else
                    {
                        transform.Translate(Vector2.left * step, Space.World);
                    }
                }
                break;
            case ObiDirect.PORTAIT:
                if (startReverse)
                {
                    if (!reverse)
                    {
                        transform.Translate(Vector2.up * step, Space.World);
                    }
                    else
                    {
                        transform.Translate(Vector2.down * step, Space.World);
                    }
                }
                else
                {
                    if (reverse)
                    {
                        transform.Translate(Vector2.up * step, Space.World);
                    }
                    else
                    {
                        transform.Translate(Vector2.down * step, Space.World);
                    }
                }
                break;

        }
    }
    #endregion
}
