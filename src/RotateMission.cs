/*
 * Counts weapon turns by checking its local z rotation on every physics step.
 */
using UnityEngine;

public class RotateMission : MissionBase
{
    private int rotateCount;
    private bool canAccountChangeProgress;

    private Transform WeaponTransform
    {
        get {
			return SingletonMonoBehaviour<LevelManager>.Instance.CurrentLevel.CurrentWeapon.CachedTransform;
		}
    }

    private void FixedUpdate()
    {
        // z runs from 0 to 360, so the shifted angle is near 270 for z within 15 of 180, and near
        // 90 only for z below 15. A turn counts once per visit to the first zone, after the second
        // has re-armed the flag, which starts false.
        float angle = WeaponTransform.localEulerAngles.z + 90;
        if(Mathf.Abs(angle - 270) < 15)
        {
            if(canAccountChangeProgress)
            {
                canAccountChangeProgress = false;
                rotateCount++;
                ChangeProgress(rotateCount);
            }
        }
        else if(Mathf.Abs(angle - 90) < 15)
        {
            canAccountChangeProgress = true;
        }
    }
}
