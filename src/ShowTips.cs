/*
 * Shows a text tip from the curTips prefab, placed on top of the canvas, and destroys it after 0.7
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShowTips : MonoBehaviour {

    public Canvas canvas;
    public GameObject curTips;

    public void ShowMessage(string s)
    {
        GameObject tip = Instantiate(curTips, canvas.transform);
        tip.transform.SetAsLastSibling();
        tip.GetComponentInChildren<Text>().text = s;
        StartCoroutine(delayToDo(tip));
    }

    public IEnumerator delayToDo(GameObject obj, float delay = 0.7f)
    {
        // WaitForSeconds counts scaled time, so with timeScale 0 the tip would never be removed.
        Time.timeScale = 1f;
        yield return new WaitForSeconds(delay);
        DestroyImmediate(obj);
        Time.timeScale = 1f;
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

}
