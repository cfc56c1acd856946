/*
 * Premium weapon scroll item that attaches an idle effect in Awake and ignores factor-based option
 * updates.
 */
using UnityEngine;

public class PremiumScrollItem : WeaponScrollItem
{
    void Awake()
    {
        var idleEffect = SingletonMonoBehaviour<EffectManager>.Instance.PlayEffectWith(EffectType.PremiumWeaponIdle, transform, false);
        // Halves the effect scale on non-retina displays and leaves it unchanged on retina.
        idleEffect.transform.localScale /= tk2dSystem.IsRetina ? 1.0f : 2.0f;
    }

    public override void SetOptionsByFactor(float factor)
    {
    }
}
