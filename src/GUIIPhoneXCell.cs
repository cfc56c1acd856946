/*
 * A layout cell whose Awake runs SimpleAwake before the base cell's Awake.
 */
using UnityEngine;

public class GUIIPhoneXCell : GUILayoutCell
{
	protected override void Awake()
	{
		this.SimpleAwake();
		base.Awake();
	}

	private void SimpleAwake()
	{
	}

	[SerializeField]
	private float sizeValueForIPhoneX;

	private const int IPHONE_X_EDITOR_SIZE = 2690;
}
