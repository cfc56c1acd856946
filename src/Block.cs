/*
 * A level block that can react to trigger contact with a vibration, a camera shake and a collision
 * effect, then drops its idle effect and, if configured, removes itself and its parent chunk link.
 * OnEnable starts the idle effect, and the sprite and parent link are looked up lazily and cached.
 * Subclasses override OnTriggerEnter2D to add their own behaviour and call this base version.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class Block : LevelComponent
{
    [SerializeField] bool isNeedDestroyByCollision;
    [SerializeField] EffectType effectOnCollision;
    [SerializeField] EffectType effectIdle;
    [SerializeField] VibrationType vibrationType;
    [SerializeField] VibrationType secondVibrationType;
    [SerializeField] CameraShakeType cameraShakeOnCollision;

    ChunkPrefabLink blockLink;
    tk2dSprite cachedSprite;
    GameObject idleEffect;
    GameObject collideEffect;

    /// <summary>
    /// Read from the parent transform on first use, so the block must have a parent; if no link is
    /// found, the null check repeats the lookup on each read.
    /// </summary>
    protected ChunkPrefabLink BlockLink
    {
        get
        {
            if (blockLink == null)
            {
                blockLink = transform.parent.GetComponent<ChunkPrefabLink>();
            }
            return blockLink;
        }
    }

    tk2dSprite CachedSprite
    {
        get
        {
            if (cachedSprite == null)
            {
                cachedSprite = GetComponentInChildren<tk2dSprite>();
            }
            return cachedSprite;
        }
    }

    void Awake()
    {
        if (CachedSprite != null)
        {
            // Divides the child sprite's scale by the retina multiplier, e.g. a multiplier of 2
            // halves it.
            CachedSprite.CachedTransform.localScale /= GameManager.RetinaMultiplier;
        }
    }

    protected virtual void OnEnable()
    {
        if (effectIdle != EffectType.None)
        {
            // An idle effect left from an earlier enable is returned before a new one starts, so
            // re-enabling a reused block keeps only one.
            if (idleEffect != null)
            {
                ObjectPoolHelper.ReturnToPool(idleEffect);
            }
            idleEffect = SingletonMonoBehaviour<EffectManager>.Instance.PlayEffectWith(effectIdle, CachedTransform, Vector3.zero);
        }
    }

    /// <summary>
    /// The idle effect is released first, then the block, then the parent link is cleared and its
    /// object destroyed.
    /// </summary>
    public void Destroy()
    {
        if (idleEffect != null)
        {
            ObjectPoolHelper.ReturnToPool(idleEffect);
            idleEffect = null;
        }
        ObjectPoolHelper.ReturnToPool(gameObject);

        if (BlockLink != null)
        {
            BlockLink.Clear();
            Destroy(BlockLink.gameObject);
        }
    }

    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        base.OnTriggerEnter2D(collision);
        if (vibrationType != VibrationType.None)
        {
            // The None check covers only vibrationType; the debug flag then chooses which of the
            // two types is played.
            SingletonMonoBehaviour<VibrationManager>.Instance.PlayVibration(SingletonMonoBehaviour<DebugManager>.Instance.IsPlayFirstVibration ? vibrationType : secondVibrationType);
        }
        if (cameraShakeOnCollision != CameraShakeType.None)
        {
            SingletonMonoBehaviour<CameraController>.Instance.ShakeCamera(cameraShakeOnCollision);
        }
        if (effectOnCollision != EffectType.None)
        {
            // An earlier collision effect still referenced is reset before the reference is
            // replaced, and the new one is parented to the level's effects root at the block's
            // position rather than to the block.
            if (collideEffect != null)
            {
                collideEffect.ResetFX();
            }
            collideEffect = SingletonMonoBehaviour<EffectManager>.Instance.PlayEffectWith(effectOnCollision, SingletonMonoBehaviour<LevelManager>.Instance.EffectsRoot, transform.position);
        }
        if (idleEffect != null)
        {
            ObjectPoolHelper.ReturnToPool(idleEffect);
            idleEffect = null;
        }
        // Same teardown as Destroy(), except the idle effect was already released above.
        if (isNeedDestroyByCollision)
        {
            ObjectPoolHelper.ReturnToPool(gameObject);
            if (BlockLink != null)
            {
                BlockLink.Clear();
                Destroy(BlockLink.gameObject);
            }
        }
    }
}
