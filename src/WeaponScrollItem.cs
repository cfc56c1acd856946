using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One weapon of the select screen carousel: holds the menu copy of the weapon, shows it locked
/// until the gun is opened, slides in and out from its side and grows toward the centre.
/// </summary>
public class WeaponScrollItem : MonoBehaviour
{
	public static event Action<WeaponScrollItem> ItemOnClick;

	[SerializeField]
	private Transform weaponTransform;

	[SerializeField]
	private tk2dUIItem uiItem;

	[SerializeField]
	private tk2dSprite centerCircle;

	[Header("Show and hide")]
	[SerializeField]
	private float moveDistance = 800;

	[SerializeField]
	private float moveDuration = 0.3f;

	[Header("Play")]
	[SerializeField]
	private float rotateAngle = -135;

	[SerializeField]
	private float rotateDuration = 0.3f;

	[Header("Unlock")]
	[SerializeField]
	private float bounceScale = 0.3f;

	[SerializeField]
	private float bounceDuration = 0.4f;

	private Vector3 weaponStartPosition;
	private bool isStartPositionSaved;
	private float scale = 1;
	private float bounceFactor = 1;
	private Coroutine moveCoroutine;

	#region Properties
	public GUIWeapon GUIWeapon { get; set; }

	public WeaponBase Weapon { get; set; }

	public Transform WeaponTransform
	{
		get { return weaponTransform; }
	}

	private Vector3 WeaponStartPosition
	{
		get
		{
			if (!isStartPositionSaved)
			{
				weaponStartPosition = weaponTransform.localPosition;
				isStartPositionSaved = true;
			}
			return weaponStartPosition;
		}
	}
	#endregion

	#region MonoBehaviour
	private void OnEnable()
	{
		uiItem.OnClick += UIItem_OnClick;
	}

	private void OnDisable()
	{
		uiItem.OnClick -= UIItem_OnClick;
	}
	#endregion

	#region Public
	/// <summary>
	/// A gun that is neither opened nor given by the subscription shows its gray sprite.
	/// </summary>
	public void InitSlot(GUIWeapon guiWeapon)
	{
		GUIWeapon = guiWeapon;
		bool isOpened = SingletonMonoBehaviour<ProgressManager>.Instance.OpenedGuns.Contains(guiWeapon.GunType) || guiWeapon.IsAvailableForSubscription;
		Weapon.GraySprite.gameObject.SetActive(!isOpened);
	}

	/// <summary>
	/// The current item appears in place; the others slide in from their side.
	/// </summary>
	public void Show(bool isLeft, bool isCurrent)
	{
		gameObject.SetActive(true);
		if (isCurrent)
		{
			weaponTransform.localPosition = WeaponStartPosition;
		}
		else
		{
			MoveWeapon(WeaponStartPosition + SideOffset(isLeft), WeaponStartPosition);
		}
	}

	/// <summary>
	/// Slides the weapon out to its side of the chosen one.
	/// </summary>
	public void Hide(bool isLeft)
	{
		MoveWeapon(weaponTransform.localPosition, WeaponStartPosition + SideOffset(isLeft));
	}

	public void SetScale(float value)
	{
		scale = value;
		ApplyScale();
	}

	/// <summary>
	/// Turns the chosen weapon from its menu pose to the pose it starts the round in.
	/// </summary>
	public void RotateWeapon()
	{
		StartCoroutine(Rotate());
	}

	public void BounceOnUnlock()
	{
		Weapon.GraySprite.gameObject.SetActive(false);
		StartCoroutine(Bounce());
	}

	/// <summary>
	/// factor is 1 at the centre of the carousel and 0 from one item away; the centre circle fades
	/// in with it.
	/// </summary>
	public virtual void SetOptionsByFactor(float factor)
	{
		Color color = centerCircle.color;
		color.a = factor;
		centerCircle.color = color;
	}
	#endregion

	#region Private
	private Vector3 SideOffset(bool isLeft)
	{
		return (isLeft ? Vector3.left : Vector3.right) * moveDistance;
	}

	private void ApplyScale()
	{
		weaponTransform.localScale = Vector3.one * scale * bounceFactor;
	}

	private void MoveWeapon(Vector3 from, Vector3 to)
	{
		if (moveCoroutine != null)
		{
			StopCoroutine(moveCoroutine);
			moveCoroutine = null;
		}

		// An inactive item cannot run the slide, so it is put at the end at once.
		if (!gameObject.activeInHierarchy)
		{
			weaponTransform.localPosition = to;
			return;
		}
		moveCoroutine = StartCoroutine(Move(from, to));
	}

	private IEnumerator Move(Vector3 from, Vector3 to)
	{
		for (float time = 0; time < moveDuration; time += Time.deltaTime)
		{
			weaponTransform.localPosition = Vector3.Lerp(from, to, time / moveDuration);
			yield return null;
		}
		weaponTransform.localPosition = to;
		moveCoroutine = null;
	}

	private IEnumerator Rotate()
	{
		Vector3 startAngles = weaponTransform.localEulerAngles;
		for (float time = 0; time < rotateDuration; time += Time.deltaTime)
		{
			weaponTransform.localEulerAngles = startAngles + Vector3.forward * rotateAngle * (time / rotateDuration);
			yield return null;
		}
		weaponTransform.localEulerAngles = startAngles + Vector3.forward * rotateAngle;
	}

	private IEnumerator Bounce()
	{
		for (float time = 0; time < bounceDuration; time += Time.deltaTime)
		{
			bounceFactor = 1 + bounceScale * Mathf.Sin(Mathf.PI * time / bounceDuration);
			ApplyScale();
			yield return null;
		}
		bounceFactor = 1;
		ApplyScale();
	}

	private void UIItem_OnClick()
	{
		if (ItemOnClick != null)
		{
			ItemOnClick(this);
		}
	}
	#endregion
}
