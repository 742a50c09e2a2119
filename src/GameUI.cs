using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The level's controller, on the UI object beside Revive and LevelStar: the heroes' keys, the gem
/// tasks, death and revive, victory and loss.
/// </summary>
public class GameUI : MonoBehaviour
{
    #region 变量
    public GameObject Revive;//复活面板
    public GameObject VicPanel;//胜利面板
    public GameObject LosePanel;//失败面板
    public PlayerBase playerRed;
    public PlayerBase playerBlue;
    [HideInInspector]
    public PlayerBase curPlayer;//最后死亡的玩家
    private Revive revive;
    private LevelStar levelStar;
    /// <summary>
    /// Gems still active for tasks 1, 2 and 3, in the order of taskTags.
    /// </summary>
    private int[] curTasks = new int[3];
    private static readonly string[] taskTags = { "DioRed", "DioBlue", "DioGreen" };
    #endregion

    #region 方法
    private void Awake()
    {
        revive = GetComponent<Revive>();
        levelStar = GetComponent<LevelStar>();
    }

    private void Start()
    {
        CountTasks();
    }

    private void Update()
    {
        // The revive and lose panels cover the level's controls.
        if (Revive.activeInHierarchy || LosePanel.activeInHierarchy)
            return;
        UpdatePlayer(playerRed, KeyCode.A, KeyCode.D, KeyCode.W);
        UpdatePlayer(playerBlue, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.UpArrow);
    }

    /// <summary>
    /// 按键状态
    /// </summary>
    private ButtonType GetButtonType(KeyCode key)
    {
        if (Input.GetKeyDown(key))
            return ButtonType.DOWN;
        if (Input.GetKey(key))
            return ButtonType.HELD;
        return ButtonType.NONE;
    }

    private void UpdatePlayer(PlayerBase player, KeyCode left, KeyCode right, KeyCode jump)
    {
        UpdateMove(player, left, false);
        UpdateMove(player, right, true);
        if (GetButtonType(jump) == ButtonType.DOWN)
        {
            if (player.isGround)
            {
                SoundManager.Instance.overridePlayOneShot(SoundType.JUMP);
            }
            player.Jump();
        }
    }

    /// <summary>
    /// A direction's first frame turns the hero that way; held, it walks; released, it stops on the
    /// ground or keeps its velocity in the air.
    /// </summary>
    private void UpdateMove(PlayerBase player, KeyCode key, bool right)
    {
        ButtonType buttonType = GetButtonType(key);
        if (buttonType == ButtonType.DOWN)
        {
            player.ResetLocalScale();
            player.MoveOnce(right);
        }
        if (buttonType != ButtonType.NONE)
        {
            player.Move(right);
        }
        else if (Input.GetKeyUp(key))
        {
            if (player.isGround)
                player.ResetToIDLE();
            else
                player.ResetAnimate();
        }
    }

    private void CountTasks()
    {
        for (int i = 0; i < taskTags.Length; i++)
        {
            curTasks[i] = GameObject.FindGameObjectsWithTag(taskTags[i]).Length;
        }
    }

    /// <summary>
    /// Called just after a gem was hidden.
    /// </summary>
    public void UpdateCurTasks()
    {
        CountTasks();
        SoundManager.Instance.overridePlayOneShot(SoundType.DIAMOND);
    }

    /// <summary>
    /// 1: no red gem left, 2: no blue gem left, 3: no green gem left.
    /// </summary>
    public bool IsCurTaskOver(int id)
    {
        return curTasks[id - 1] == 0;
    }

    /// <summary>
    /// A hero died: the revive panel counts down and the level's timer stops.
    /// </summary>
    public void OnRevive(PlayerBase player)
    {
        curPlayer = player;
        Revive.SetActive(true);
        revive.StartCurRevive();
        levelStar.StopCount();
    }

    public void DelayMethod(Action action, float delay)
    {
        StartCoroutine(DelayToDo(action, delay));
    }

    private IEnumerator DelayToDo(Action action, float delay)
    {
        yield return new WaitForSeconds(delay);
        action();
    }

    /// <summary>
    /// Keeps the level's stars; scenes are named by an underscore plus the level number.
    /// </summary>
    public void OnVic()
    {
        VicPanel.SetActive(true);
        int level = int.Parse(SceneManager.GetActiveScene().name.Substring(1));
        DataManager.Instance.setStar(level, levelStar.curStar);
    }

    public void OnLose()
    {
        LosePanel.SetActive(true);
    }
    #endregion
}
