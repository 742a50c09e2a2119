/*
 * A toggle switch tagged TRANSPORT_OPEN2. Show and Hide store in show the value the next player
 * entry should send, so each entry flips the switch. Start applies startToShow once.
 * OnEventCallBack repeats the base forwarding through these overrides.
 */
using UnityEngine;

public class PropsOpen2 : PropOpenBase
{
    [HideInInspector]
    public bool show;
    private void Start()
    {
        AddTags("TRANSPORT_OPEN2");
        // Example: startToShow true calls Show, so show becomes false, and the next entry sends
        // false.
        OnEventCallBack(startToShow);
    }

    public override void Show()
    {
        show = false;
        // Unlike the base Show, there is no check for a missing Animator, so the object needs one.
        animator.Play("Show");
    }
    public override void Hide()
    {
        show = true;
        // After Hide, show is true, so the next player entry turns the switch back on.
        animator.Play("Hide");
    }

    public override void OnEventCallBack(bool value)
    {
        if (value)
            Show();
        else
            Hide();
        if (this.openType == PropsOpenType.LADDER)
        {
            if (propsLadders != null)
            {
                if (!propsLadders.Length.Equals(0))
                {
                    for (int i = 0; i < propsLadders.Length; i++)
                        propsLadders[i].open = value;
                    // The return skips the single and scene fallbacks once the array is handled,
                    // as in the base.
                    return;
                }
            }
            if (propsLadder != null)
                propsLadder.OnEventCallBack(value);
            else
                FindObjectOfType<PropsLadder>().OnEventCallBack(value);
        }
        else if (this.openType == PropsOpenType.AIR_FUN)
        {
            if (propsAirFans != null)
            {
                if (!propsAirFans.Length.Equals(0))
                {
                    for (int i = 0; i < propsAirFans.Length; i++)
                        propsAirFans[i].OnEventCallBack(value);
                    return;
                }
            }
            if (propsAirFan != null)
                propsAirFan.OnEventCallBack(value);
            else
                FindObjectOfType<PropsAirFan>().OnEventCallBack(value);
        }
    }
}
