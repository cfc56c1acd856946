/*
 * Counts perfect shots in a streak that ends when the fire button is released, and reports the
 * longest streak as progress.
 */
using UnityEngine;

public class PerfectShotInSequenceMission : MissionBase
{
    private int perfectInSequenceShotCount;
    private int maxPerfectInSequenceShotCount;

    [Header("PerfectShot")]
    [SerializeField] private float deltaAngle = 30;

    protected override void OnEnable()
    {
        base.OnEnable();
        WeaponBase.OnWeaponShot += WeaponBase_OnWeaponShot;
        GameScreen.OnFireButtonUp += GameScreen_OnFireButtonUp;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        WeaponBase.OnWeaponShot -= WeaponBase_OnWeaponShot;
        GameScreen.OnFireButtonUp -= GameScreen_OnFireButtonUp;
    }

    //Make a PERFECT shot in a row without failural
    private void WeaponBase_OnWeaponShot(float angle)
    {
        // A shot is perfect within deltaAngle of 270. With the default of 30, that is from 240 to
        // 300, both ends excluded.
        if(Mathf.Abs(angle - 270) < deltaAngle)
        {
            perfectInSequenceShotCount++;
        }

        // Progress uses the best streak, so releasing the button never lowers it.
        maxPerfectInSequenceShotCount = Mathf.Max(maxPerfectInSequenceShotCount, perfectInSequenceShotCount);
        ChangeProgress(maxPerfectInSequenceShotCount);
    }

    private void GameScreen_OnFireButtonUp()
    {
        perfectInSequenceShotCount = 0;
    }
}
