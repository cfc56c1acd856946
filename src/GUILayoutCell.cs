using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One cell of a GUILayouter. Its size along the layouter is SizeValue in points for FixedSize, a
/// share of the layouter length for RelativeFixedSize and a weight of the space left for Flexible.
/// The cell is moved to the centre of the rect it receives and passes that rect on to the
/// layouters on itself, its children and LayoutHandlerObjects.
/// </summary>
public class GUILayoutCell : MonoBehaviour
{
	[SerializeField]
	private GUILayoutCellType cellType;

	[SerializeField]
	private float sizeValue;

	[SerializeField]
	private List<GameObject> layoutHandlerObjects = new List<GameObject>();

	private Transform cachedTransform;

	private Rect recievedRect;

	#region Properties

	public GUILayoutCellType CellType
	{
		get
		{
			return cellType;
		}
	}

	public float SizeValue
	{
		get
		{
			return sizeValue;
		}
		set
		{
			sizeValue = value;
		}
	}

	/// <summary>
	/// The fixed size in screen units, that is SizeValue times the retina multiplier.
	/// </summary>
	public float FixedSizeValue
	{
		get
		{
			return sizeValue * GameManager.RetinaMultiplier;
		}
		set
		{
			sizeValue = value / GameManager.RetinaMultiplier;
		}
	}

	/// <summary>
	/// Objects outside the cell, such as scroll content, that are laid out with its rect.
	/// </summary>
	public List<GameObject> LayoutHandlerObjects
	{
		get
		{
			return layoutHandlerObjects;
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

	/// <summary>
	/// The last rect given by the layouter, in screen units and centred on the cell.
	/// </summary>
	public Rect RecievedRect
	{
		get
		{
			return recievedRect;
		}
	}

	#endregion

	protected virtual void Awake()
	{
		cachedTransform = transform;
	}

	/// <summary>
	/// The length this cell takes in a layouter of the given length; Flexible cells take none of
	/// it before the rest is shared.
	/// </summary>
	public float GetFixedLength(float layouterLength)
	{
		switch (cellType)
		{
			case GUILayoutCellType.FixedSize:
				return FixedSizeValue;
			case GUILayoutCellType.RelativeFixedSize:
				return sizeValue * layouterLength;
			default:
				return 0f;
		}
	}

	/// <summary>
	/// Places the cell in the rect, given in its layouter's local space.
	/// </summary>
	public void SetRect(Rect rect)
	{
		Vector3 position = CachedTransform.localPosition;
		CachedTransform.localPosition = new Vector3(rect.center.x, rect.center.y, position.z);
		recievedRect = new Rect(-rect.width / 2f, -rect.height / 2f, rect.width, rect.height);

		RepositionObject(gameObject);
		for (int i = 0; i < CachedTransform.childCount; i++)
		{
			RepositionObject(CachedTransform.GetChild(i).gameObject);
		}
		foreach (GameObject handlerObject in layoutHandlerObjects)
		{
			if (handlerObject != null)
			{
				RepositionObject(handlerObject);
			}
		}
	}

	private void RepositionObject(GameObject target)
	{
		GUILayouter layouter = target.GetComponent<GUILayouter>();
		if (layouter != null)
		{
			layouter.UpdateLayout(recievedRect);
		}
	}
}
