using UnityEngine;

/// <summary>
/// A shot bullet: flies straight from the muzzle along the firing angle, then goes back to the
/// pool.
/// </summary>
public class BulletBase : MonoBehaviour
{
	private const int UI_LAYER = 5;

	[SerializeField]
	private BulletType bulletType;

	[SerializeField]
	private float speed = 3000;

	[SerializeField]
	private float lifeTime = 1;

	private Transform cachedTransform;
	private Vector3 velocity;
	private float timeLeft;

	public BulletType BulletType
	{
		get { return bulletType; }
	}

	public Transform CachedTransform
	{
		get { return cachedTransform == null ? cachedTransform = transform : cachedTransform; }
	}

	/// <summary>
	/// The angle is in degrees from the x axis. The bullet keeps the weapon's own velocity on top
	/// of its speed; bullets of menu weapons go on the UI layer.
	/// </summary>
	public void InitBullet(float angle, Vector3 position, Rigidbody2D weaponRigidbody, bool isArsenalWeapon)
	{
		Vector3 direction = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0);
		Vector2 weaponVelocity = weaponRigidbody.velocity;
		velocity = direction * speed + new Vector3(weaponVelocity.x, weaponVelocity.y, 0);
		timeLeft = lifeTime;

		CachedTransform.position = position;
		CachedTransform.eulerAngles = Vector3.forward * angle;
		GameManager.SetLayerRecursively(gameObject, isArsenalWeapon ? UI_LAYER : 0);
		gameObject.SetActive(true);
	}

	private void Update()
	{
		CachedTransform.position += velocity * Time.deltaTime;

		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0)
		{
			ObjectPoolHelper.ReturnToPool(gameObject);
		}
	}
}
