/*
 * Counts weapon shots made while the current level reports no bullets left.
 */
using UnityEngine;

public class EmptyGunMissionGlobal : MissionBase
{
    protected override void OnEnable()
    {
        base.OnEnable();
        WeaponBase.OnWeaponShot += WeaponBase_OnWeaponShot;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        WeaponBase.OnWeaponShot -= WeaponBase_OnWeaponShot;
    }

    //Make a GUN SHOT, when a gun is EMPTY
    private void WeaponBase_OnWeaponShot(float angle)
    {
        // The bullet count is read when the shot event arrives, and the angle argument is ignored.
        if(SingletonMonoBehaviour<LevelManager>.Instance.CurrentLevel.BulletsCount == 0)
            ChangeProgress();
    }
}
