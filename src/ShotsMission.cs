/*
 * Adds one to mission progress for every weapon shot event, whatever its angle, while the
 * component is enabled.
 */
using UnityEngine;

public class ShotsMission : MissionBase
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

    //Make a GUN SHOT
    private void WeaponBase_OnWeaponShot(float angle)
    {
        ChangeProgress();
    }
}
