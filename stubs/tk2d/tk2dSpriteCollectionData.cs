// Stand-in for 2D Toolkit: a sprite collection, referenced by name from sprites; it holds no atlas here.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
}
