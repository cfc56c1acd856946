/*
 * Adds one to progress for each shot whose angle is within deltaAngle of 270 degrees.
 */
using UnityEngine;

public class PerfectShotMission : MissionBase
{
    [Header("PerfectShot")]
    [SerializeField] private float deltaAngle = 30;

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

    //Make a GUN SHOT in PERFECT angle
    private void WeaponBase_OnWeaponShot(float angle)
    {
        // The default deltaAngle of 30 accepts angles strictly between 240 and 300.
        if(Mathf.Abs(angle - 270) < deltaAngle)
        {
            ChangeProgress();
        }
    }
}
