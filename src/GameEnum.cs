/*
 * Shared enums for button press state, the two player colours and prop kinds.
 */
using UnityEngine;


public enum ButtonType
{
    NONE,
    DOWN,
    HELD
}


public enum PlayerType
{
    RED,
    BLUE
}


public enum PropsType
{
    TRANSPORT,//传送门道具
    Box,//箱子
    AIR_FUN
}
