using UnityEngine;

/// <summary>
/// Blends the colour of a sprite, a text mesh or any ITweenColor on the same object between
/// beginColor and endColor.
/// </summary>
public class TweenColor : Tweener
{
	public Color beginColor = Color.white;

	public Color endColor = Color.white;

	/// <summary>
	/// The colour of the first target found: an ITweenColor, then a sprite, then a text mesh.
	/// </summary>
	public Color Color
	{
		get
		{
			if (ColorTarget != null)
			{
				return ColorTarget.Color;
			}
			if (Sprite != null)
			{
				return Sprite.color;
			}
			if (TextMesh != null)
			{
				return TextMesh.color;
			}
			return Color.white;
		}
		set
		{
			if (ColorTarget != null)
			{
				ColorTarget.Color = value;
			}
			else if (Sprite != null)
			{
				Sprite.color = value;
			}
			else if (TextMesh != null)
			{
				TextMesh.color = value;
			}
		}
	}

	private ITweenColor ColorTarget
	{
		get
		{
			if (colorTarget == null)
			{
				colorTarget = GetComponent<ITweenColor>();
			}
			return colorTarget;
		}
	}

	private tk2dBaseSprite Sprite
	{
		get
		{
			if (sprite == null)
			{
				sprite = GetComponent<tk2dBaseSprite>();
			}
			return sprite;
		}
	}

	private tk2dTextMesh TextMesh
	{
		get
		{
			if (textMesh == null)
			{
				textMesh = GetComponent<tk2dTextMesh>();
			}
			return textMesh;
		}
	}

	private ITweenColor colorTarget;

	private tk2dBaseSprite sprite;

	private tk2dTextMesh textMesh;

	/// <summary>
	/// Fades the object from its current colour to color over duration, adding the tween if the
	/// object has none.
	/// </summary>
	public static TweenColor SetColor(GameObject target, Color color, float duration)
	{
		TweenColor tween = target.GetComponent<TweenColor>();
		if (tween == null)
		{
			tween = target.AddComponent<TweenColor>();
		}
		tween.beginColor = tween.Color;
		tween.endColor = color;
		tween.duration = duration;
		tween.ResetTween();
		tween.SetEndState();
		return tween;
	}

	protected override void Sample(float value)
	{
		Color = beginColor + (endColor - beginColor) * value;
	}
}
