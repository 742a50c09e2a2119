/*
 * Drives one of the two player characters through Rigidbody2D velocities and Animator states, and
 * reacts to what it touches. Callers use Jump, Move, MoveOnce and ResetToIDLE. The collision
 * callbacks set isGround, record LastPOS, block sideways moves against walls, and parent the
 * player to ladders and elevators so it rides with them. The trigger callbacks handle death zones,
 * pickups, victory doors and switch plates, and report to the GameUI that both players share. The
 * level ends only when both players' isVic flags and the task checks pass.
 */
using UnityEngine;

public class PlayerBase : MonoBehaviour
{
    /// <summary>
    /// Found once in Awake; every death, pickup and victory check reports to it.
    /// </summary>
    private GameUI gameUI;//游戏控制界面
    [SerializeField]
    public PlayerType playerType;//玩家类型
    [HideInInspector]
    public Animator animator;//动画组件
    [HideInInspector]
    public Rigidbody2D rigidbody2;//刚体
    [HideInInspector]
    public int faceRight;//真能看右边，不然就是左边
    /// <summary>
    /// Set by any death trigger and checked to ignore further deaths; within this class only Start
    /// clears it.
    /// </summary>
    public bool isDie;//死亡状态
    /// <summary>
    /// Set by contacts below the player's pivot and cleared only by Jump, so Jump works once per
    /// landing even after walking off a ledge.
    /// </summary>
    public bool isGround;//Unity检测是否在地上
    [HideInInspector]
    public bool isVic;//碰到胜利门
    public Vector2 LastPOS;//记录玩家最后所站力的的上一块地板的坐标
    /// <summary>
    /// Both locks are set false by wall contacts and side-blowing air fans, and cleared by any
    /// collision exit or fan exit.
    /// </summary>
    public bool canMoveRight = true;
    public bool canMoveLeft = true;

    #region 方法
    private void Awake()
    {
        gameUI = FindObjectOfType<GameUI>();
    }
    //初始化状态
    void Start()
    {
        animator = GetComponent<Animator>();
        rigidbody2 = GetComponent<Rigidbody2D>();
        // State names are per colour, so both animators need BLUEIDLE/REDIDLE, run and idle states
        // named this way.
        if (playerType == PlayerType.BLUE)
        {
            animator.Play("BLUEIDLE");
        }
        else
        {
            animator.Play("REDIDLE");
        }
        canMoveRight = true;
        canMoveLeft = true;
        isDie = false;
    }

    /// <summary>
    /// 跳跃
    /// </summary>
    public void Jump()
    {
        if (isGround)
        {
            isGround = false;
            // Replaces the whole velocity with (0, 6), so horizontal speed is dropped at takeoff
            // until Move runs again.
            rigidbody2.velocity = Vector2.up * 6f;
        }
    }

    /// <summary>
    /// 移动
    /// </summary>
    /// <param name="right">向右移动</param>
    public void Move(bool right)
    {
        if (right)
        {
            // A blocked direction leaves both velocity and faceRight unchanged, so a wall lock
            // also stops the facing flag from turning.
            if (canMoveRight)
            {
                faceRight = 1;
                // The y speed is kept so moving does not cancel a jump or a fall; Vector2.right.x
                // * 3 is simply 3.
                rigidbody2.velocity = new Vector2(Vector2.right.x * 3f, rigidbody2.velocity.y);
            }
        }
        else
        {
            if (canMoveLeft)
            {
                faceRight = -1;
                rigidbody2.velocity = new Vector2(Vector2.left.x * 3f, rigidbody2.velocity.y);
            }
        }
    }

    /// <summary>
    /// 转身（播放完再切换到跑步动画）
    /// </summary>
    /// <param name="right">向右移动</param>
    public void MoveOnce(bool right)
    {
        if (playerType == PlayerType.BLUE)
        {
            animator.Play("BLUERUN");
        }
        else
        {
            animator.Play("REDRUN");
        }

        // X multiplies the current scale rather than setting it. Example: a child at x 1 goes to
        // -1 after MoveOnce(false), and a second MoveOnce(false) brings it back to 1. Facing stays
        // right only when ResetLocalScale runs between turns.
        int X = right ? 1 : -1;

        for (int i = 0; i < transform.childCount; i++)
        {
            Vector2 vector2 = transform.GetChild(i).localScale;
            transform.GetChild(i).localScale = new Vector2(vector2.x * X, vector2.y);
        }
    }

    /// <summary>
    /// 重置翻转之后的图片数据
    /// </summary>
    public void ResetLocalScale()
    {
        // Absolute values put every child back to its default facing, however many flips came
        // before.
        for (int i = 0; i < transform.childCount; i++)
        {
            Vector2 vector2 = transform.GetChild(i).localScale;
            transform.GetChild(i).localScale = new Vector2(Mathf.Abs(vector2.x), Mathf.Abs(vector2.y));
        }
    }

    /// <summary>
    /// 重置为Idle动画（停止移动）
    /// </summary>
    public void ResetToIDLE()
    {
        // Horizontal speed is zeroed even when idle is already playing and the method returns
        // early.
        rigidbody2.velocity = new Vector2(0, rigidbody2.velocity.y);
        if (playerType == PlayerType.BLUE)
        {
            // When idle is already current, the return skips ResetLocalScale, so the scale resets
            // only on the change into idle.
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("BLUEIDLE"))
                animator.Play("BLUEIDLE");
            else
                return;

        }
        else
        {
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("REDIDLE"))
                animator.Play("REDIDLE");
            else
                return;
        }
        ResetLocalScale();
    }

    /// <summary>
    /// Does the same as ResetToIDLE but leaves the velocity alone, so it changes only the animation
    /// and facing.
    /// </summary>
    public void ResetAnimate()
    {
        if (playerType == PlayerType.BLUE)
        {
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("BLUEIDLE"))
                animator.Play("BLUEIDLE");
            else
                return;
        }
        else
        {
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("REDIDLE"))
                animator.Play("REDIDLE");
            else
                return;
        }
        ResetLocalScale();
    }

    /// <summary>
    /// 在摸不到地的时候，不可以左右移动
    /// </summary>
    /// <param name="collision"></param>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // A single contact below the pivot counts as ground; its point also becomes the respawn
        // spot in LastPOS.
        if (collision.contacts.Length == 1)//只有一个接触点
        {
            if (collision.contacts[0].point.y < transform.position.y)//只要接触点的y轴小于主角y轴就是触地了
            {
                isGround = true;
                if (!isDie && !collision.gameObject.tag.Contains("Player"))
                {
                    // The point is pulled 0.01 back from the facing side and raised 0.01. Example:
                    // contact x 2.0, faceRight 1 and player y 1.5 give (1.99, 1.51). Surfaces
                    // tagged with Player are skipped so standing on the other player is not
                    // recorded.
                    LastPOS = new Vector2(collision.contacts[0].point.x - faceRight * 0.01f, transform.position.y + 0.01f);
                }
            }
        }
        else if (collision.contacts.Length == 2)//两个接触点
        {
            // Two-point contacts with a box return here, which skips the wall lock, the grounding
            // and the ladder and elevator checks below.
            if (collision.gameObject.tag.Equals("Box"))
                return;
            // Two contacts at the same x, within 0.01, are read as a vertical wall face. The side
            // the player faces stays locked until any collision exits.
            if (Mathf.Abs(collision.contacts[0].point.x - collision.contacts[1].point.x) < 0.01f)//有两个接触点，并且x轴的值一样
            {
                if (faceRight.Equals(1))
                {
                    canMoveRight = false;
                }
                if (faceRight.Equals(-1))
                {
                    canMoveLeft = false;
                }
            }
            // Only the first contact is tested for ground in the two-contact case.
            if (collision.contacts[0].point.y < transform.position.y)//只要接触点的y轴小于主角y轴就是触地了
            {
                isGround = true;
            }
        }
        if (collision.gameObject.tag.Equals("Ladder"))
        {
            // Parenting carries the player along as the ladder moves; OnCollisionExit2D reparents
            // it to the ladder collider's grandparent.
            transform.SetParent(collision.transform);
        }
        // Both elevator tags also match the Contains check below, so the player is parented to the
        // platform after the Obi group starts in the matching direction.
        if (collision.gameObject.tag.Equals("ElevatorLeft"))
        {
            FindObjectOfType<Obi>().OnobiItemsMove(false);
        }
        if (collision.gameObject.tag.Equals("ElevatorRight"))
        {
            FindObjectOfType<Obi>().OnobiItemsMove(true);
        }
        if (collision.gameObject.tag.Contains("Elevator"))
        {
            transform.SetParent(collision.transform);
        }
    }

    /// <summary>
    /// 玩家在接触物体的时候
    /// </summary>
    /// <param name="collision"></param>
    private void OnCollisionStay2D(Collision2D collision)
    {
        // Repeats the ground and wall checks every physics step while touching, which keeps
        // isGround and LastPOS current while standing still. Unlike Enter, a two-contact case
        // never sets isGround here.
        if (collision.contacts.Length == 1)//只有一个接触点
        {
            if (collision.contacts[0].point.y < transform.position.y)//只要接触点的y轴小于主角y轴就是触地了
            {
                isGround = true;
                if (!isDie && !collision.gameObject.tag.Contains("Player"))
                {
                    LastPOS = new Vector2(collision.contacts[0].point.x - faceRight * 0.01f, transform.position.y + 0.01f);
                }
            }
        }
        else if (collision.contacts.Length == 2)//两个接触点
        {
            if (collision.gameObject.tag.Equals("Box"))
                return;
            if (Mathf.Abs(collision.contacts[0].point.x - collision.contacts[1].point.x) < 0.01f)//有两个接触点，并且x轴的值一样
            {
                if (faceRight.Equals(1))
                {
                    canMoveRight = false;
                }
                if (faceRight.Equals(-1))
                {
                    canMoveLeft = false;
                }
            }
        }
        if (collision.gameObject.tag.Equals("TRANSPORT_OPEN3"))
        {
            // Sent every physics step while touching; the PropsOpen3 component sits on the plate
            // collider's parent.
            collision.transform.parent.GetComponent<PropsOpen3>().OnEventCallBack(true);
        }
    }

    /// <summary>
    /// 玩家离开的时候可以移动左右
    /// </summary>
    /// <param name="collision"></param>
    private void OnCollisionExit2D(Collision2D collision)
    {
        // Every exit clears both locks, whichever object it came from. A side fan the player is
        // still inside sets its lock again on its next OnTriggerStay2D.
        canMoveLeft = true;
        canMoveRight = true;
        if (collision.gameObject.tag.Equals("Ladder"))
        {
            transform.SetParent(collision.transform.parent.parent);
        }
        if (collision.gameObject.tag.Equals("TRANSPORT_OPEN3"))
        {
            PropsOpen3 propsOpen3 = collision.transform.parent.GetComponent<PropsOpen3>();

            // Only plates with isCountDown set start a timer when the player steps off; the others
            // keep their state.
            if (!propsOpen3.isCountDown)
                return;
            if (propsOpen3.openType == PropOpenBase.PropsOpenType.AIR_FUN)
            {
                // A directly linked fan or ladder is preferred, and otherwise the first one found
                // in the scene starts its countdown.
                if (propsOpen3.propsAirFan != null)
                    propsOpen3.propsAirFan.StartCountTime();
                else
                    FindObjectOfType<PropsAirFan>().StartCountTime();
            }
            else if (propsOpen3.openType == PropOpenBase.PropsOpenType.LADDER)
            {
                if (propsOpen3.propsLadder != null)
                    propsOpen3.propsLadder.StartCountTime();
                else
                    FindObjectOfType<PropsLadder>().StartCountTime();
            }
        }

        if (collision.gameObject.tag.Contains("Elevator"))
        {
            // Leaving any elevator pauses the whole Obi group, so every platform in it stops, not
            // just this one.
            FindObjectOfType<Obi>().OnobiItemsMovePause();
            transform.SetParent(collision.transform.parent.parent);
        }
    }

    /// <summary>
    /// 进入触碰
    /// </summary>
    /// <param name="collision"></param>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        //检测到死亡
        if (collision.tag.Equals("Death") && !isDie)
        {
            // Set before OnRevive so the later death checks in this callback, guarded by !isDie,
            // are skipped.
            isDie = true;
            SoundManager.Instance.overridePlayOneShot(SoundType.LOSE);

            gameUI.OnRevive(this);
        }

        if (collision.tag.Equals("DioGreen") && !isDie)
        {
            // Deactivated before the task update so the same object cannot be counted twice.
            collision.gameObject.SetActive(false);
            gameUI.UpdateCurTasks();
        }
        // Each player dies on the other colour's hazard: RED on DeathBlue and BLUE on DeathRed.
        if (playerType == PlayerType.RED)
        {
            if (collision.tag.Equals("DeathBlue") && !isDie)
            {
                isDie = true;
                SoundManager.Instance.overridePlayOneShot(SoundType.LOSE);
                gameUI.OnRevive(this);
            }
        }
        else
        {
            if (collision.tag.Equals("DeathRed") && !isDie)
            {
                isDie = true;
                SoundManager.Instance.overridePlayOneShot(SoundType.LOSE);
                gameUI.OnRevive(this);
            }
        }

        if (playerType == PlayerType.RED)//红色
        {
            // Unlike DioGreen, these colour pickups have no isDie check.
            if (collision.tag.Equals("DioRed"))
            {
                collision.gameObject.SetActive(false);
                gameUI.UpdateCurTasks();
            }

            if (collision.tag.Equals("VicRed"))
            {
                // IsCurTaskOver gets 1 for red and 2 for blue here, and 3 before the level ends;
                // the door's opening animation plays only when this player's check passes.
                if (gameUI.IsCurTaskOver(1))
                {
                    GameObject.FindGameObjectWithTag("VicRed").GetComponent<Animator>().Play("VicRed");
                }
            }
        }
        else//蓝色
        {
            if (collision.tag.Equals("DioBlue"))
            {
                collision.gameObject.SetActive(false);
                gameUI.UpdateCurTasks();
            }
            if (collision.tag.Equals("VicBlue"))
            {
                if (gameUI.IsCurTaskOver(2))
                {
                    GameObject.FindGameObjectWithTag("VicBlue").GetComponent<Animator>().Play("VicBlue");
                }
            }
        }

        if (playerType == PlayerType.RED)
        {
            if (gameUI.Revive.activeInHierarchy && collision.tag.Equals("VicRed"))//浮动可以监听到的情况下，就是死亡过情况
                return;

            if (collision.tag.Equals("VicRed"))//碰到胜利门
            {
                if (gameUI.IsCurTaskOver(1))
                {
                    isVic = true;
                }
                // Whichever player reaches its door second triggers the finish. Both players are
                // deactivated at once, and OnVic runs 1 second later.
                if (gameUI.playerBlue.isVic && gameUI.playerRed.isVic)
                {
                    if (gameUI.IsCurTaskOver(3))
                    {
                        SoundManager.Instance.overridePlayOneShot(SoundType.VIC);
                        GameObject.FindGameObjectWithTag("VicBlueRun").GetComponent<Animator>().Play("VicRunBlue");
                        GameObject.FindGameObjectWithTag("VicRedRun").GetComponent<Animator>().Play("VicRunRed");
                        gameUI.playerBlue.gameObject.SetActive(false);
                        gameUI.playerRed.gameObject.SetActive(false);
                        gameUI.DelayMethod(gameUI.OnVic, 1f);
                    }
                }
            }
        }
        else//蓝色胜利门
        {
            if (gameUI.Revive.activeInHierarchy && collision.tag.Equals("VicBlue"))
                return;

            if (collision.tag.Equals("VicBlue"))//碰到胜利门
            {
                if (gameUI.IsCurTaskOver(2))
                {
                    isVic = true;
                }
                if (gameUI.playerBlue.isVic && gameUI.playerRed.isVic)
                {
                    if (gameUI.IsCurTaskOver(3))
                    {
                        SoundManager.Instance.overridePlayOneShot(SoundType.VIC);
                        GameObject.FindGameObjectWithTag("VicBlueRun").GetComponent<Animator>().Play("VicRunBlue");
                        GameObject.FindGameObjectWithTag("VicRedRun").GetComponent<Animator>().Play("VicRunRed");
                        gameUI.playerBlue.gameObject.SetActive(false);
                        gameUI.playerRed.gameObject.SetActive(false);
                        gameUI.DelayMethod(gameUI.OnVic, 1f);
                    }
                }
            }
        }

        if (collision.tag.Equals("TRANSPORT_OPEN1"))
        {
            PropsOpen1 propsOpen1 = collision.transform.parent.GetComponent<PropsOpen1>();
            // curCount counts bodies on the plate. Example: red enters (0, on, count 1), blue
            // enters (count 2), red leaves (count 1, stays on), blue leaves (was 1, off, count 0).
            if (propsOpen1.curCount == 0)
            {
                propsOpen1.OnEventCallBack(true);
            }
            propsOpen1.curCount += 1;
        }
        if (collision.tag.Equals("TRANSPORT_OPEN2"))
        {
            PropsOpen2 propsOpen2 = collision.transform.parent.GetComponent<PropsOpen2>();
            // PropsOpen2 sets show to the opposite of its last state, so each entry toggles the
            // switch.
            propsOpen2.OnEventCallBack(propsOpen2.show);
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        // The fan's colliders get this tag from PropsBase. Force is added every physics step while
        // inside, scaled by curForce.
        if (collision.tag.Equals(PropsType.AIR_FUN.ToString()))
        {
            PropsAirFan airFan = collision.GetComponentInParent<PropsAirFan>();
            switch (airFan.fanDirect)
            {
                case PropsAirFan.AirFanDirect.UP:
                    rigidbody2.AddForce(Vector2.up * airFan.curForce);
                    break;
                case PropsAirFan.AirFanDirect.DOWN:
                    rigidbody2.AddForce(Vector2.down * airFan.curForce);
                    break;
                case PropsAirFan.AirFanDirect.RIGHT:
                    rigidbody2.AddForce(Vector2.right * airFan.curForce);
                    // A rightward fan stops the player moving left into it; OnTriggerExit2D
                    // releases the lock.
                    canMoveLeft = false;
                    break;
                case PropsAirFan.AirFanDirect.LEFT:
                    rigidbody2.AddForce(Vector2.left * airFan.curForce);
                    canMoveRight = false;
                    break;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // The players are deactivated on victory; this return leaves isVic and the door state as
        // they are then.
        if (!gameObject.activeInHierarchy)
            return;
        if (playerType == PlayerType.RED)
        {
            if (collision.tag.Equals("VicRed"))
            {
                isVic = false;
                if (gameUI.IsCurTaskOver(1))
                {
                    GameObject.FindGameObjectWithTag("VicRed").GetComponent<Animator>().Play("VicRed2");
                }
            }
        }
        else
        {
            if (collision.tag.Equals("VicBlue"))
            {
                isVic = false;
                if (gameUI.IsCurTaskOver(2))
                {
                    GameObject.FindGameObjectWithTag("VicBlue").GetComponent<Animator>().Play("VicBlue2");
                }
            }
        }

        if (collision.tag.Equals("TRANSPORT_OPEN1"))
        {
            PropsOpen1 propsOpen1 = collision.transform.parent.GetComponent<PropsOpen1>();
            // Mirrors the enter count: only the last body to leave turns the plate off.
            if (propsOpen1.curCount == 1)
            {
                propsOpen1.OnEventCallBack(false);
            }
            propsOpen1.curCount -= 1;
        }

        // Only side fans set a lock, so only their exits release one.
        if (collision.tag.Equals(PropsType.AIR_FUN.ToString()))
        {
            PropsAirFan airFan = collision.GetComponentInParent<PropsAirFan>();
            switch (airFan.fanDirect)
            {
                case PropsAirFan.AirFanDirect.UP:
                    break;
                case PropsAirFan.AirFanDirect.DOWN:
                    break;
                case PropsAirFan.AirFanDirect.RIGHT:
                    canMoveLeft = true;
                    break;
                case PropsAirFan.AirFanDirect.LEFT:
                    canMoveRight = true;
                    break;
            }
        }
    }
    #endregion
}
