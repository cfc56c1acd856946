/*
 * Lifecycle hooks for pooled objects: created from the pool, returned to it, popped and pushed.
 */
using UnityEngine;

public interface IPoolCallback
{
    void OnCreateFromPool();
    void OnReturnToPool();
    void OnPop();
    void OnPush();
}
