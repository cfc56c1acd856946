using System;
using UnityEngine;

/// <summary>
/// Tile flags held in the top byte: FlipX | Rot90 is 0x05000000, which leaves the lower 24 bits
/// clear.
/// </summary>
[Flags]
public enum tk2dTileFlags
{
	None        = 0x00000000,
	FlipX       = 0x01000000,
	FlipY       = 0x02000000,
	Rot90       = 0x04000000
}
