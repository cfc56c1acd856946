using UnityEngine;

/// <summary>
/// A spent shell: thrown sideways from the weapon with a spin, falls under gravity, then goes back
/// to the pool.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class SleeveBase : MonoBehaviour
{
	private const int UI_LAYER = 5;

	[SerializeField]
	private SleeveType sleeveType;

	[SerializeField]
	private float lifeTime = 1.5f;

	private Rigidbody2D cachedRigidbody;
	private float timeLeft;

	public SleeveType SleeveType
	{
		get { return sleeveType; }
	}

	public Rigidbody2D CachedRigidbody
	{
		get { return cachedRigidbody == null ? cachedRigidbody = GetComponent<Rigidbody2D>() : cachedRigidbody; }
	}

	/// <summary>
	/// The angle is the firing angle in degrees; the shell leaves at a right angle to it, on the
	/// weapon's upper side.
	/// </summary>
	public void StartActivity(float angle, float force, float angularVelocity, Rigidbody2D weaponRigidbody, bool isArsenalWeapon)
	{
		float ejectAngle = (angle + 90) * Mathf.Deg2Rad;
		Vector2 direction = new Vector2(Mathf.Cos(ejectAngle), Mathf.Sin(ejectAngle));

		GameManager.SetLayerRecursively(gameObject, isArsenalWeapon ? UI_LAYER : 0);
		transform.eulerAngles = Vector3.forward * angle;
		CachedRigidbody.velocity = weaponRigidbody.velocity;
		CachedRigidbody.AddForce(direction * force, ForceMode2D.Impulse);
		CachedRigidbody.angularVelocity = angularVelocity;
		timeLeft = lifeTime;
	}

	private void Update()
	{
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0)
		{
			ObjectPoolHelper.ReturnToPool(gameObject);
		}
	}
}
