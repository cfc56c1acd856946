using System.Collections;
using UnityEngine;

/// <summary>
/// Game camera: during play it rises after the weapon, never falls, and goes back to its start
/// height when the round is over. Shakes play the curve set for their type.
/// </summary>
public class CameraController : SingletonMonoBehaviour<CameraController>
{
	[SerializeField]
	private ShakeCurvesInfo[] shakeCurves;

	private tk2dCamera tk2dCamera;
	private Camera cachedCamera;
	private Transform cachedTransform;

	private Vector3 startPosition;
	private bool isStartPositionSaved;
	private float followY;
	private float followVelocity;
	private Vector3 shakeOffset;

	#region Properties
	public tk2dCamera Tk2dCamera
	{
		get { return tk2dCamera == null ? tk2dCamera = GetComponent<tk2dCamera>() : tk2dCamera; }
	}

	public Camera CachedCamera
	{
		get { return cachedCamera == null ? cachedCamera = GetComponent<Camera>() : cachedCamera; }
	}

	public Transform CachedTransform
	{
		get { return cachedTransform == null ? cachedTransform = transform : cachedTransform; }
	}

	/// <summary>
	/// Where the scene put the camera, taken on first use; rounds start from this height.
	/// </summary>
	private Vector3 StartPosition
	{
		get
		{
			if (!isStartPositionSaved)
			{
				startPosition = CachedTransform.localPosition;
				followY = startPosition.y;
				isStartPositionSaved = true;
			}
			return startPosition;
		}
	}
	#endregion

	#region MonoBehaviour
	private void OnEnable()
	{
		GameManager.OnGameStateChanged += GameManager_OnGameStateChanged;
	}

	private void OnDisable()
	{
		GameManager.OnGameStateChanged -= GameManager_OnGameStateChanged;
	}

	private void LateUpdate()
	{
		Vector3 start = StartPosition;
		if (SingletonMonoBehaviour<GameManager>.Instance.CurrentGameState == GameState.Game)
		{
			WeaponBase weapon = SingletonMonoBehaviour<LevelManager>.Instance.CurrentLevel.CurrentWeapon;
			float weaponY = weapon.CachedTransform.localPosition.y;
			if (weaponY > followY)
			{
				followY = Mathf.SmoothDamp(followY, weaponY, ref followVelocity, weapon.SmoothTimeFlyUp);
			}
			else
			{
				followVelocity = 0;
			}
		}

		CachedTransform.localPosition = new Vector3(start.x, followY, start.z) + shakeOffset;
	}
	#endregion

	#region Public
	public void ShakeCamera(CameraShakeType type)
	{
		foreach (ShakeCurvesInfo info in shakeCurves)
		{
			if (info.CameraShakeType == type)
			{
				if (info.vibrationType != VibrationType.None)
				{
					SingletonMonoBehaviour<VibrationManager>.Instance.PlayVibration(info.vibrationType);
				}

				// A new shake replaces the one in progress.
				StopAllCoroutines();
				StartCoroutine(Shake(info));
				return;
			}
		}
	}

	public void NoAmmoActions()
	{
		ShakeCamera(CameraShakeType.NoAmmo);
	}
	#endregion

	#region Private
	private IEnumerator Shake(ShakeCurvesInfo info)
	{
		float time = 0;
		while (time < info.duration)
		{
			float progress = time / info.duration;
			float power = info.amplitude * (info.curve != null ? info.curve.Evaluate(progress) : 1 - progress);
			shakeOffset = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * power;
			yield return null;
			time += Time.deltaTime;
		}
		shakeOffset = Vector3.zero;
	}

	private void GameManager_OnGameStateChanged(GameState prevState, GameState nextState)
	{
		// Leaving the round brings the camera down before the weapon is placed again at the
		// camera's height for the next start.
		if (nextState == GameState.Menu || nextState == GameState.Missions || nextState == GameState.Result || nextState == GameState.MissionCompleted)
		{
			followY = StartPosition.y;
			followVelocity = 0;
			CachedTransform.localPosition = StartPosition + shakeOffset;
		}
	}
	#endregion
}
