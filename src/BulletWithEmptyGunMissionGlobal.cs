/*
 * Adds one to mission progress for each collision event a bullet block raises with the defuse gun,
 * listening only while the component is enabled.
 */
using UnityEngine;

public class BulletWithEmptyGunMissionGlobal : MissionBase
{
    protected override void OnEnable()
    {
        base.OnEnable();
        BulletBlock.OnCollideWithDefuseGun += BulletBlock_OnCollideWithDefuseGun;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        BulletBlock.OnCollideWithDefuseGun -= BulletBlock_OnCollideWithDefuseGun;
    }

    //Destroy bullet with 0 bullets
    private void BulletBlock_OnCollideWithDefuseGun()
    {
        ChangeProgress();
    }
}
