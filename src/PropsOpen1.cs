/*
 * A hold-down switch tagged TRANSPORT_OPEN1; curCount tracks the players on it.
 */
using UnityEngine;

public class PropsOpen1 : PropOpenBase
{
    [HideInInspector]
    public int curCount;
    private void Start()
    {
        AddTags("TRANSPORT_OPEN1");
    }
}
