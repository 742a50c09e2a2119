/*
 * Drives the game through one scripted session and prints a line after each step for its outcome.
 * It uses Scenes for loading and contacts, Host for key presses, and Frames for time. It gives
 * consent, pages the level select and enters the first level. Then it walks and jumps the heroes,
 * collects every gem and reaches both doors. Last, it restarts to show what a second launch reads
 * back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the game as a player would, with Scenes doing Unity's part, and prints what it did.
/// </summary>
public static class Program
{
    #region 方法
    public static void Main()
    {
        Scenes.Start();
        // Loading only lays out the scene and wakes its objects; one frame is needed so
        // Host.RunFrame calls their pending Start methods before anything is read.
        Scenes.Frames(1);
        // Only components on objects active in the hierarchy are found, so this relies on the
        // laid-out UsersPermission being active.
        UsersPermission permission = Object.FindObjectOfType<UsersPermission>();
        Say("consent panel shown: " + permission.transform.Find("bgMask").gameObject.activeSelf);
        permission.OnClickAgree();
        Say("consent agreed, panel shown: " + permission.gameObject.activeSelf);

        PopLevelSlect levelSlect = Object.FindObjectOfType<PopLevelSlect>();
        levelSlect.rightBtn.onClick.Invoke();
        Scenes.Frames(1);
        Say("page turned right, first level button: " + levelSlect.levelItems[0].levelText.text);
        levelSlect.leftBtn.onClick.Invoke();
        Scenes.Frames(1);
        Say("page turned left, first level button: " + levelSlect.levelItems[0].levelText.text);
        levelSlect.levelItems[0].GetComponent<Button>().onClick.Invoke();
        Scenes.Frames(1);
        Say("level " + SceneManager.GetActiveScene().name + " entered, lives left: " + DataManager.Instance.life);

        GameUI gameUI = Object.FindObjectOfType<GameUI>();
        PlayerBase red = gameUI.playerRed;
        PlayerBase blue = gameUI.playerBlue;
        // Both heroes get an OnCollisionEnter2D with Floor at their own x and y 0 before any key,
        // so the key handling treats them as on the ground.
        Scenes.Land(red);
        Scenes.Land(blue);
        Host.Press(KeyCode.D);
        // Press marks D as down only until the first frame ends, when RunFrame clears it. Frame 1
        // sees DOWN (turn and MoveOnce), and frames 2 and 3 see HELD (Move).
        Scenes.Frames(3);
        Say("red hero walks right: velocity " + red.rigidbody2.velocity + ", running " + red.animator.GetCurrentAnimatorStateInfo(0).IsName("REDRUN"));
        // Release puts D in the up set for the next frame only. GameUI reads it through GetKeyUp
        // and resets a grounded hero to idle.
        Host.Release(KeyCode.D);
        Scenes.Frames(1);
        Say("red hero stops: velocity " + red.rigidbody2.velocity + ", idle " + red.animator.GetCurrentAnimatorStateInfo(0).IsName("REDIDLE"));
        Host.Press(KeyCode.UpArrow);
        Scenes.Frames(1);
        // UpArrow is DOWN for just that one frame, which is the only frame GameUI calls Jump.
        Host.Release(KeyCode.UpArrow);
        Say("blue hero jumps: velocity " + blue.rigidbody2.velocity + ", on the ground " + blue.isGround);
        Scenes.Land(blue);

        // Task numbers follow GameUI's tag order: 1 red, 2 blue, 3 green.
        Take(red, "DioRed", 1);
        Take(blue, "DioBlue", 2);
        Take(red, "DioGreen", 3);
        // Trigger sends nothing if the door's collider is disabled or the door object is inactive.
        Scenes.Trigger(red, "OnTriggerEnter2D", GameObject.FindGameObjectWithTag("VicRed"));
        Say("red door opens: " + GameObject.FindGameObjectWithTag("VicRed").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("VicRed"));
        Scenes.Trigger(blue, "OnTriggerEnter2D", GameObject.FindGameObjectWithTag("VicBlue"));
        Say("blue door opens: " + GameObject.FindGameObjectWithTag("VicBlue").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("VicBlue"));
        Say("both heroes in their doors, victory panel: " + gameUI.VicPanel.activeSelf);
        // Eleven frames of 0.1 seconds give 1.1 seconds, enough to pass a one-second
        // WaitForSeconds.
        Scenes.Frames(11);
        Say("one second later, victory panel: " + gameUI.VicPanel.activeSelf);

        // Host.Reset destroys every root object but keeps PlayerPrefs, so lives and stars stored
        // in the first run are read again.
        Scenes.Start();
        Scenes.Frames(1);
        levelSlect = Object.FindObjectOfType<PopLevelSlect>();
        Say("game started again, consent panel shown: " + Object.FindObjectOfType<UsersPermission>().transform.Find("bgMask").gameObject.activeSelf);
        Say("level " + levelSlect.levelItems[0].levelText.text + " on the level select: " + levelSlect.levelItems[0].starImage.sprite.name);
    }

    private static void Take(PlayerBase player, string gem, int task)
    {
        GameUI gameUI = Object.FindObjectOfType<GameUI>();
        Scenes.Trigger(player, "OnTriggerEnter2D", GameObject.FindGameObjectWithTag(gem));
        // IsCurTaskOver reads curTasks[task - 1].
        Say(player.name + " takes " + gem + ", task " + task + " done: " + gameUI.IsCurTaskOver(task));
    }

    private static void Say(string message)
    {
        System.Console.WriteLine("> " + message);
    }
    #endregion
}
