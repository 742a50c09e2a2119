/*
 * Runs the revive panel: StartCurRevive starts a 9-second countdown that shows the give-up button
 * at 5 and gives up at 0. An ad reward instead puts the player back at LastPOS and restarts the
 * level timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Revive : MonoBehaviour {

    private GameUI gameUI;
    public Transform TimeCount;
    public Text LastCount;
    private int lastCount;
    public Button GiveUpBtn;
    public PlayerBase curPlayerBase;
    void Awake()
    {
        gameUI = GetComponent<GameUI>();
    }

    void Update()
    {
        if(TimeCount.gameObject.activeInHierarchy)
        {
            TimeCount.Rotate(new Vector3(0, 0, Time.deltaTime * 100), Space.Self);
        }
    }


    public void StartCurRevive()
    {
        // Stopping first makes a repeat call restart from 9 rather than run two countdowns.
        StopAllCoroutines();
        StartCoroutine(StartCount());
    }


    IEnumerator StartCount()
    {
        lastCount = 9;
        LastCount.text = lastCount.ToString();
        GiveUpBtn.gameObject.SetActive(false);
        while (lastCount>0)
        {
            yield return new WaitForSeconds(1);
            lastCount--;
            LastCount.text = lastCount.ToString();
            if(lastCount<=5)
            {
                GiveUpBtn.gameObject.SetActive(true);
            }
            // At 0, GiveUp stops this coroutine itself, so the loop does not continue.
            if (lastCount <= 0)
            {
                GiveUp();
            }
        }
    }


    //看广播复活
    public void ReviveByAd()
    {
        // SDKManager stores the lambda and runs it only when the reward click callback arrives.
        SDKManager.Instance.OnADClick(() =>
        {
            ReviveByAdCallBack();
        });
    }

    //放弃观看广告
    public void GiveUpAd()
    {
        SDKManager.Instance.AdShowRequest_Unity(ADSort.IMAGE, 1);
    }

    public void ReviveByAdCallBack()
    {
        StopAllCoroutines();
        gameUI.Revive.SetActive(false);
        // Uses curPlayerBase when set, otherwise GameUI's current player.
        if (curPlayerBase)
        {
            curPlayerBase.transform.position = curPlayerBase.LastPOS;
            curPlayerBase.isDie = false;
        }
        else
        {
            gameUI.curPlayer.transform.position = gameUI.curPlayer.LastPOS;
            gameUI.curPlayer.isDie = false;
        }
        GetComponent<LevelStar>().StartCount();
    }

    public void GiveUp()
    {
        StopAllCoroutines();
        gameUI.Revive.SetActive(false);
        gameUI.OnLose();
        // After the loss, an interstitial is requested with ID 1.
        GiveUpAd();
    }

}
