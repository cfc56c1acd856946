/*
 * Selects between two Gaussian blur variants, with explicit values 0 and 1.
 */
using UnityEngine;

public enum BlurType
{
	StandardGauss = 0,
	SgxGauss = 1,
}
