/*
 * Base for level pieces: it holds a component type and lazily caches its Transform, 3D Rigidbody,
 * ProgressManager and the current Level. UpdateView and OnTriggerEnter2D do nothing here and are
 * for subclasses to override.
 */
using UnityEngine;

public class LevelComponent : MonoBehaviour
{
    [SerializeField]
    protected LevelComponentType componentType;

    private Transform cachedTransform;

    private Rigidbody cachedRigidbody;

    private Level currentLevel;

    private ProgressManager cachedProgressManager;

    /// <summary>
    /// Used as the dictionary key in LevelComponentsDataManager.
    /// </summary>
    public virtual LevelComponentType ComponentType
    {
        get
        {
            return componentType;
        }

        set
        {
            componentType = value;
        }
    }

    public Transform CachedTransform
    {
        get
        {
            if (cachedTransform == null)
            {
                cachedTransform = transform;
            }

            return cachedTransform;
        }
    }

    public Rigidbody CachedRigidbody
    {
        get
        {
            if (cachedRigidbody == null)
            {
                // A missing Rigidbody stays null and is looked up again on every access.
                cachedRigidbody = GetComponent<Rigidbody>();
            }

            return cachedRigidbody;
        }
    }

    protected ProgressManager CachedProgressManager
    {
        get
        {
            if (cachedProgressManager == null)
            {
                cachedProgressManager = SingletonMonoBehaviour<ProgressManager>.Instance;
            }

            return cachedProgressManager;
        }
    }

    protected Level CurrentLevel
    {
        get
        {
            // Cached on first access, so a later change of LevelManager.CurrentLevel isn't picked
            // up by this component.
            if (currentLevel == null)
            {
                currentLevel = SingletonMonoBehaviour<LevelManager>.Instance.CurrentLevel;
            }

            return currentLevel;
        }
    }

    /// <summary>
    /// Does nothing here; subclasses override it.
    /// </summary>
    public virtual void UpdateView()
    {
    }

    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
    }
}
