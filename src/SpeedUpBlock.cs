/*
 * A booster block that launches the current weapon upward with an impulse, plays a sound and
 * raises OnCollide. It then greys itself out and turns off its collider, so it triggers once per
 * enable.
 */
using System;
using UnityEngine;

public class SpeedUpBlock : Block
{
    public static event System.Action OnCollide;

    [SerializeField] BoxCollider2D collider;
    [SerializeField] float forceUp = 50000;
    [SerializeField] float trailTime = 1;
    [SerializeField] tk2dSprite sprite;
    [SerializeField] Color notActiveColor;

    protected override void OnEnable()
    {
        base.OnEnable();
        // Restores the active colour and collider that a collision changed, so a reused block can
        // trigger again.
        sprite.color = Color.white;
        collider.enabled = true;
    }

    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        // Applies an impulse of forceUp along world up; the Vector3 converts implicitly to the
        // Vector2 the 2D rigidbody takes.
        CurrentLevel.CurrentWeapon.CachedRigidbody.AddForce(Vector3.up * forceUp, ForceMode2D.Impulse);
        SingletonMonoBehaviour<AudioManager>.Instance.PlayAudioWithKey("BOOSTER_SPEEDUP");
        if (OnCollide != null)
        {
            OnCollide();
        }
        sprite.color = notActiveColor;
        collider.enabled = false;
        base.OnTriggerEnter2D(collision);
    }
}
