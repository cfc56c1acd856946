/*
 * Raises the static OnCollide event on physical, non-trigger collisions, alongside Block's trigger
 * handling.
 */
using System;
using UnityEngine;

public class PlatformBlock : Block
{
    public static event Action OnCollide;

    void OnCollisionEnter2D(Collision2D other)
    {
        if (OnCollide != null)
        {
            OnCollide();
        }
    }
}
