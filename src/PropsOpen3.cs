/*
 * Prop that registers the TRANSPORT_OPEN3 tag through the base AddTags on Start.
 */
using UnityEngine;

public class PropsOpen3 : PropOpenBase {

    public bool isCountDown;//是否有倒数显示

    void Start()
    {
        AddTags("TRANSPORT_OPEN3");
    }

}
