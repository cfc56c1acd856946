/*
 * Screens the UI can show, with None as the zero default.
 */
using UnityEngine;

public enum ScreenType
{
    None,
    Menu,
    Game,
    Result,
    SelectWeapon,
    DailyGift,
    LeaderBoard,
    Achivements,
    Bank,
    Missions,
    ResultMission,
    Universal
}
