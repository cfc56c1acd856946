/*
 * Adds a grenade shot to a regular weapon, fired after a configured number of normal shots. Shoot
 * runs the base shot, then counts shootsCounter down; at zero it calls LauncherShoot, which
 * applies the four recoil forces and plays effect, sound and vibration, and then the counter is
 * reloaded. Start and ResetWeapon also reload it, so each run begins with a full count.
 */
using UnityEngine;

public class WeaponWithGrenadeLauncher : WeaponBase
{
    [SerializeField]
    [Header("Launcher")]
    Transform launcherFireTransform;

    [SerializeField]
    BulletType launcherBulletType;

    [SerializeField]
    VibrationType launcherVibrationType;

    [SerializeField]
    int needsShotsCount;

    [SerializeField]
    float topForce;

    [SerializeField]
    float rightForce;

    [SerializeField]
    float leftForce;

    [SerializeField]
    float bottomForce;

    int shootsCounter;

    int lastDownCount;

    protected override void Start()
    {
        ReloadGrenadeLauncher();

        base.Start();
    }

    protected override void Shoot()
    {
        base.Shoot();

        // The counter drops on every shot. The launcher fires when it reaches zero, but only once
        // per downCount value and only with a bullet left for its grenade. Until then the counter
        // keeps going negative.
        shootsCounter--;
        // With needsShotsCount 3, the third shot brings the counter to 0 and fires the grenade,
        // and the counter resets to 3; if that shot is blocked, the counter goes to -1 and a later
        // shot that meets the other two conditions fires it.
        if (shootsCounter <= 0 &&
                lastDownCount != downCount &&
                (CurrentLevel.BulletsCount > 0 || IsArsenalWeapon))
        {
            lastDownCount = downCount;
            LauncherShoot();
            ReloadGrenadeLauncher();
        }
    }

    public override void ResetWeapon()
    {
        base.ResetWeapon();

        lastDownCount = 0;

        ReloadGrenadeLauncher();
    }

    void ReloadGrenadeLauncher()
    {
        shootsCounter = needsShotsCount;
    }

    void LauncherShoot()
    {
        AddForceToWeapon(topForce, rightForce, bottomForce, leftForce);

        CreateEffect(IsArsenalWeapon ? WeaponEffectType.AdditionalFakeShotEffect : WeaponEffectType.AdditionalShotEffect,
                     launcherFireTransform);

        WeaponSound.PlaySoundWithType(WeaponSoundType.GrenadeLauncherShot);

        if (launcherVibrationType != VibrationType.None)
        {
            SingletonMonoBehaviour<VibrationManager>.Instance.PlayVibration(launcherVibrationType);
        }
        // Arsenal weapons only show the fake effect: no grenade bullet is spawned and the camera
        // does not shake.
        if(!IsArsenalWeapon)
        {
            CreateBullet(launcherBulletType, true);
            SingletonMonoBehaviour<CameraController>.Instance.ShakeCamera(CameraShakeType.HeavyShot);
        }
    }
}
