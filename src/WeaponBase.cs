/*
 * Flies a weapon by recoil. Each shot applies impulses whose split depends on the weapon's
 * rotation, then spawns a bullet, a sleeve, effects, animation and vibration. Fire-button events
 * from GameScreen, or matching SelectWeaponScreen events for an arsenal weapon, set
 * isFireButtonDown. FixedUpdate then fires whenever the cooldown counted by
 * CheckPossibilityForApplyForce has run out, so holding the button repeats shots. Arsenal weapons
 * use no ammo, skip RotateWeapon and raise OnWeaponFakeShot instead of OnWeaponShot. Subscriptions
 * are made in OnEnable and undone in OnDisable, and clones skip the physics step entirely.
 */
using UnityEngine;

using System;

using Spine.Unity;

public class WeaponBase : MonoBehaviour
{
	#region events
	public static event Action<float>          OnWeaponShot;
	public static event Action<GunType>        OnWeaponFakeShot;
	public static event Action<float>          OnWeaponHeightChange;
	/// <summary>
	/// Carries whether a prompt is shown, its text (null when TutorialPlay hides it) and the
	/// weapon's world position.
	/// </summary>
	public static event Action<bool, string, Vector3> OnTutorialPlay;
	#endregion

	#region consts
	const string DISABLE_SHADER    = "tk2d/BlendVertexColorTint";
    /// <summary>
    /// Offset added to the local z rotation to give the shot direction passed to bullets, sleeves
    /// and OnWeaponShot. It is also the width of each quarter in AddForceToWeapon.
    /// </summary>
    public const float START_WEAPON_ANGLE = 90;
	#endregion

	#region fileds
	[SerializeField] GunType     gunType;

	[SerializeField] protected BulletType bulletType;
	[SerializeField] VibrationType   vibrationType;
	[SerializeField] VibrationType   secondVibrationType;

	[Header("Sleeve settings")]
	[SerializeField] SleeveType      sleeveType;
    [SerializeField] float           sleeveAngularVelocity = 600;
    [SerializeField] float           sleeveForce           = 2000;
	[SerializeField] float           maxY;
	[SerializeField] Transform		 centerOfMassTransform;
	[SerializeField] Transform       effectTransform;
	[SerializeField] Transform       sleeveTransform;
	[SerializeField] Transform       idleEffectRoot;

	[Header("Visual settings")]
	[SerializeField] tk2dSprite      graySprite;
	[SerializeField] GameObject      renderingGameObject;

	[SerializeField] tk2dSprite      cachedFireSprite;

	[SerializeField] ShineAnimationSettings[] shineAnimationSettings;
	
	[SerializeField] bool            isNeedShakeCamera;

	[SerializeField] WeaponAnimationSettings[] animationsOnFire;
	[SerializeField] WeaponAnimationSettings[] animationsOnFireSecond;
	[SerializeField] WeaponAnimationSettings[] animationsOnDown;
	[SerializeField] WeaponAnimationSettings[] animationsOnUp;

	[Header("Clamped positions")]
    [SerializeField] float minY               = -520;
	[SerializeField] float forceForTapTop     = 1000;
	[SerializeField] float forceForTapRight   = 1000;
	[SerializeField] float forceForTapLeft    = 1000;
	[SerializeField] float forceForTapDown    = 2500;
	/// <summary>
	/// Cooldown in seconds between shots. The ready sound plays 0.4 s before it ends.
	/// </summary>
	[SerializeField] protected float delayForApplyForce = 0.5f;
	/// <summary>
	/// AddForceToWeapon scales the horizontal recoil by 1 + velocity.y / maxVelocityY.
	/// </summary>
	[SerializeField] protected float maxVelocityY       = 4000f;
	[SerializeField] float clampedVelocityMagnitude     = 3000;

	[Header("Angular velocity")]
	[SerializeField] float addedAngularVelocity = 10;
	[SerializeField] float setAngularVelocity   = 400;
	[SerializeField] float clampedAngularVelocity = 500;

	[Header("Monetisation Settings")]
    [SerializeField] int startBulletsCount = 10;
    [SerializeField] int bonusCoinsCount   = 1;
    [SerializeField] float speedUpBonusForce = 50000;
	[SerializeField] float startImpulseForce = 1000000;
	[SerializeField] float shineAnimationTime = 1.56f;

	[Header("Tutorial")]
	[SerializeField] bool isTutorial;
	[SerializeField] GunType originalType;

	[Header("Camera")]
    [SerializeField] float smoothTimeFlyUp = 0.2f;

	Rigidbody2D    cachedRigidbody;
	Transform      cachedTransform;

	Level          currentLevel;

	tk2dSprite        cachedSprite;

	SkeletonAnimation cachedSkeletonAnimation;
	Renderer cachedRender;
	Material newMaterial;
	
	WeaponSound    weaponSound;
	WeaponEffect   weaponEffect;

	/// <summary>
	/// canApplyForce, wasReadySound and delayValue form the shot cooldown. AddForceToWeapon resets
	/// all three, and CheckPossibilityForApplyForce advances them on each physics step.
	/// </summary>
	protected bool canApplyForce = true;
	bool wasReadySound = true;

	protected float delayValue;

	/// <summary>
	/// Counts fire presses. Only ResetWeapon sets it back to zero.
	/// </summary>
	protected int downCount;

	bool isFireButtonDown;

	float height;

	bool isClone;

	int lastShootScore;
	#endregion

	#region properties
	public bool IsClone
    {
		get { return isClone; }
		set { isClone = value; }
	}

    public Rigidbody2D CachedRigidbody
    {
        // Lazy getters like this one look the component up on first use and reuse it. Unity's null
        // test also repeats the lookup if the cached component has been destroyed.
        get { return cachedRigidbody == null ? cachedRigidbody = GetComponent<Rigidbody2D>() : cachedRigidbody; }
    }

    public Transform CachedTransform
    {
        get { return cachedTransform == null ? cachedTransform = GetComponent<Transform>() : cachedTransform; }
    }

	protected Level CurrentLevel
	{
		get { return currentLevel == null ? currentLevel = SingletonMonoBehaviour<LevelManager>.Instance.CurrentLevel : currentLevel; }
	}

	public WeaponEffect WeaponEffect
	{
		get { return weaponEffect == null ? weaponEffect = GetComponent<WeaponEffect>() : weaponEffect; }
	}

	public tk2dSprite CachedSprite
    {
		get { return cachedSprite == null ? cachedSprite = GetComponentInChildren<tk2dSprite>() : cachedSprite; }
	}

	tk2dSprite CachedFireSprite
    {
		// Falls back to the first tk2dSprite under CachedSprite when none is assigned.
		// GetComponentInChildren includes the object itself, so this can return CachedSprite.
		get { return cachedFireSprite == null ? cachedFireSprite = CachedSprite.GetComponentInChildren<tk2dSprite>() : cachedFireSprite; }
	}

	public WeaponSound WeaponSound
	{
		get { return weaponSound == null ? weaponSound = GetComponent<WeaponSound>() : weaponSound; }
	}

	public GunType GunType
    {
        get { return gunType; }
    }

    public tk2dSprite GraySprite
    {
        get { return graySprite; }
    }

    public int StartBulletsCount
    {
        get { return startBulletsCount; }
    }
    
    public int BonusCoinsCount
    {
        get { return bonusCoinsCount; }
    }

    public float SpeedUpBonusForce
    {
        get { return speedUpBonusForce; }
    }

    public Vector2 StartPosition
    {
        get; set;
    }

	public bool IsTutorial
	{
		get { return isTutorial; }
	}

	public GunType OriginalType
	{
		get { return originalType; }
	}

	public float SmoothTimeFlyUp
	{
		get { return smoothTimeFlyUp; }
	}

	bool IsNeedClampPositionTop
    {
        get { return CachedTransform.position.y > maxY; }
    }

	bool IsNeedClampPositionBottom
    {
        get { return CachedTransform.position.y < minY; }
    }

	/// <summary>
	/// Virtual so subclasses can change when FixedUpdate fires. By default the button must be held
	/// and the cooldown must have ended.
	/// </summary>
	protected virtual bool IsShouldShoot
	{
		get { return canApplyForce && isFireButtonDown; }
	}

	/// <summary>
	/// Raises OnWeaponHeightChange only when the value changes, so a weapon at rest sends no
	/// events.
	/// </summary>
	float Height
	{
		get { return height; }
		set
		{
			if (height != value)
			{
				height = value;
				
				if (OnWeaponHeightChange != null)
				{
					OnWeaponHeightChange(height);
				}
			}
		}
	}

    public SkeletonAnimation CachedSkeletonAnimation
    {
        get
        {
			if (cachedSkeletonAnimation == null)
			{
				cachedSkeletonAnimation = GetComponentInChildren<SkeletonAnimation>();
			}
			
			return cachedSkeletonAnimation;
		}
    }

    Renderer CachedRender
    {
        get { return cachedRender; }
    }

    public ShineAnimationSettings[] ShineAnimationSettings
    {
        get { return shineAnimationSettings; }
    }

	/// <summary>
	/// Set from the level score on every shot. A gain of more than GameCenterManager.LUCKY_VALUE
	/// since the previous shot reports the lucky achievement. The first shot compares against 0.
	/// </summary>
	int LastShootScore
	{
		get { return lastShootScore; }
		set
		{
			if (lastShootScore != value)
			{
				if (value - lastShootScore > GameCenterManager.LUCKY_VALUE)
				{
					SingletonMonoBehaviour<GameCenterManager>.Instance.ReportAchievementProgress("lucky", GameCenterManager.LUCKY_VALUE);
				}
				
				lastShootScore = value;
			}
		}
	}

    public bool IsArsenalWeapon { get; set; }
    #endregion

    #region methods
    #region protected
    protected virtual void Awake()
    {
		// On retina, non-arsenal weapons halve their rendered size while the fire sprite's local
		// offset doubles. The fire sprite then starts hidden until FireActivity shows it.
		if (!IsArsenalWeapon)
		{
            renderingGameObject.transform.localScale *= tk2dSystem.IsRetina ? 0.5f : 1f;
			CachedFireSprite.CachedTransform.localPosition *= tk2dSystem.IsRetina ? 2f : 1f;
		}

        CachedFireSprite.gameObject.SetActive(false);

		if (centerOfMassTransform != null)
		{
			CachedRigidbody.centerOfMass = centerOfMassTransform.localPosition;
		}
    }

	protected virtual void OnEnable()
	{
		GameScreen.OnFireButtonDown              += GameScreen_OnFireButtonDown;
		GameScreen.OnFireButtonUp                += GameScreen_OnFireButtonUp;
		
		SelectWeaponScreen.OnPlayGameClick       += OnPlayGameClick;
		MissionPopup.OnPlayGameClick             += OnPlayGameClick;
		ResultScreenMission.OnPlayGameClick      += OnPlayGameClick;

		SelectWeaponScreen.OnWeaponDown          += SelectWeaponScreen_OnWeaponDown;
		SelectWeaponScreen.OnWeaponUp            += SelectWeaponScreen_OnWeaponUp;

		GameManager.OnGameStateChanged += GameManagerOn_GameStateChanged;
	}

	protected virtual void OnDisable()
	{
		GameScreen.OnFireButtonDown              -= GameScreen_OnFireButtonDown;
		GameScreen.OnFireButtonUp                -= GameScreen_OnFireButtonUp;
		
		SelectWeaponScreen.OnPlayGameClick       -= OnPlayGameClick;
		MissionPopup.OnPlayGameClick             -= OnPlayGameClick;
		ResultScreenMission.OnPlayGameClick      -= OnPlayGameClick;

		SelectWeaponScreen.OnWeaponDown          -= SelectWeaponScreen_OnWeaponDown;
		SelectWeaponScreen.OnWeaponUp            -= SelectWeaponScreen_OnWeaponUp;

		GameManager.OnGameStateChanged -= GameManagerOn_GameStateChanged;
	}

    protected virtual void FixedUpdate()
    {
		if (IsClone)
		{
			return;
		}

        // Below minY the weapon is stopped and put back on minY. ClampPosition's top check runs
        // only inside this branch.
        if (IsNeedClampPositionBottom)
        {
			CachedRigidbody.velocity = Vector2.zero;
            ClampPosition();
        }

        CheckPossibilityForApplyForce();

        // The button flag stays set across steps, so a held button fires again each time the
        // cooldown ends. NoAmmo leaves the cooldown untouched, so it repeats on every physics step
        // while the button is held with no bullets.
        if (IsShouldShoot)
        {
            if (CurrentLevel.BulletsCount > 0 || IsArsenalWeapon)
            {
                Shoot();    
            }
            else
            {
                NoAmmo();
            }
        }

		// Measured from StartPosition, which is assigned from outside and defaults to the origin.
		Height = CachedTransform.position.y - StartPosition.y;

		// Caps speed at clampedVelocityMagnitude and spin at plus or minus clampedAngularVelocity
		// degrees per second on every step.
		CachedRigidbody.velocity = Vector2.ClampMagnitude(CachedRigidbody.velocity, clampedVelocityMagnitude);
		CachedRigidbody.angularVelocity = Mathf.Clamp(CachedRigidbody.angularVelocity, -clampedAngularVelocity, clampedAngularVelocity);
    }

	protected virtual void Start()
	{
        // The idle effect goes under idleEffectRoot, or under the weapon itself when none is set;
        // in that case it is also turned by START_WEAPON_ANGLE. Arsenal weapons move it to layer
        // 5, Unity's built-in UI layer, and others to layer 0.
        GameObject effect = WeaponEffect.PlayEffect(WeaponEffectType.IdleEffect, Vector3.zero, idleEffectRoot == null ? transform : idleEffectRoot);
		if (effect != null)
		{
			EffectManager.ResetEffect(effect);

			int layer = IsArsenalWeapon ? 5 : 0;
			if (layer != effect.layer)
			{
				GameManager.SetLayerRecursively(effect, layer);
			}

			if (idleEffectRoot == null)
			{
				effect.transform.eulerAngles += Vector3.forward * START_WEAPON_ANGLE;
			}
		}
	}
    #endregion

    #region public
    public void Enable(bool isEnable)
    {
        // Turning simulation off holds the body still without deactivating the object.
        // TutorialWeapon uses this to keep the weapon in place.
        CachedRigidbody.simulated = isEnable;
    }

	public virtual void ResetWeapon()
    {
        downCount = 0;
    }
    #endregion

    #region protected
    protected void TutorialPlay(bool isPlay, string tutorialText = null)
	{
		// Clones never raise the tutorial event.
		if (OnTutorialPlay != null && !IsClone)
		{
			OnTutorialPlay(isPlay, tutorialText, CachedTransform.position);
		}
	}

    protected virtual void AddForceToWeapon(float topForce, float rightForce, float bottomForce, float leftForce)
    {
		// Splits recoil by the quarter the local z rotation falls in, and each quarter scales its
		// own pair of inputs by cosines. With defaults, z = 60 gives topValue = 1000 · cos 60 =
		// 500 and rightValue = 1000 · cos 30 ≈ 866. z = 200 gives rightValue = -1000 · cos 70 ≈
		// -342 and topValue = 2500 · cos 20 ≈ 2349.
		float angle = CachedTransform.localEulerAngles.z;

		float topValue   = 0;
		float rightValue = 0;

		if (angle < START_WEAPON_ANGLE)
        {
			topValue   = topForce    * Mathf.Cos(Mathf.Deg2Rad * (angle));
			rightValue = leftForce   * Mathf.Cos(Mathf.Deg2Rad * (START_WEAPON_ANGLE - angle));
		}
		else if (angle < 180)
        {
			rightValue = leftForce   * Mathf.Cos(Mathf.Deg2Rad * (angle - START_WEAPON_ANGLE));
			topValue   = bottomForce * Mathf.Cos(Mathf.Deg2Rad * (180 - angle));
		}
		else if (angle < 270)
        {
			rightValue = -rightForce * Mathf.Cos(Mathf.Deg2Rad * (270 - angle));
			topValue   = bottomForce * Mathf.Cos(Mathf.Deg2Rad * (angle - 180));
		}
		else if (angle <= 360)
        {
			rightValue = -rightForce * Mathf.Cos(Mathf.Deg2Rad * (angle - 270));
			topValue   = topForce    * Mathf.Cos(Mathf.Deg2Rad * (360 - angle));
		}

		CachedRigidbody.AddForce(Vector3.up    * topValue  , ForceMode2D.Impulse);

		// The horizontal push grows with upward speed and shrinks when falling. With maxVelocityY
		// 4000, velocity.y = 2000 gives a factor of 1.5 and velocity.y = -4000 gives 0.
		float kVelocityValue = 1 + CachedRigidbody.velocity.y / maxVelocityY;
		CachedRigidbody.AddForce(Vector3.right * rightValue * kVelocityValue  , ForceMode2D.Impulse);

		// Starts the cooldown, so the next shot needs delayForApplyForce seconds of physics steps.
		canApplyForce = false;
		wasReadySound = false;
		delayValue = 0;
    }

	/// <summary>
	/// Runs the shot's visuals, sound and score bookkeeping without any recoil or bullet. The
	/// muzzle flash is shown for 0.2 s.
	/// </summary>
	public void FireActivity()
	{
		PlayEffect();
       	PlayShootAnimation();
        WeaponSound.PlaySoundWithType(WeaponSoundType.OnShoot);
        
		LastShootScore = CurrentLevel.Score;

		CachedFireSprite.gameObject.SetActive(true);
		SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () => 
		{
			CachedFireSprite.gameObject.SetActive(false);
		}, 
		0.2f);
	}

	public virtual void OnDownEvent()
	{
		downCount++;

		isFireButtonDown = true;

		// Each press queues every animationsOnDown entry on track 1, after whatever is already
		// queued there.
		if (CachedSkeletonAnimation != null)
		{
			foreach (var animationOnDown in animationsOnDown)
			{
				CachedSkeletonAnimation.State.AddAnimation(1, animationOnDown.animationName, false, 0);
			}
		}
	}

	public virtual void OnUpEvent()
	{
		isFireButtonDown = false;

		if (CachedSkeletonAnimation != null)
		{
			foreach (var animationOnUp in animationsOnUp)
			{
				CachedSkeletonAnimation.State.AddAnimation(1, animationOnUp.animationName, false, 0);
			}
		}
	}
	#endregion

	#region private
	void CheckPossibilityForApplyForce()
	{
		// Example: with delayForApplyForce 0.5, the ready sound plays once the counter passes 0.1
		// s and shooting is allowed after 0.5 s. A cooldown under 0.4 s makes the sound threshold
		// negative, so the sound plays on the first step.
		delayValue += Time.fixedDeltaTime;

		if (delayValue > delayForApplyForce)
		{
			canApplyForce = true;
		}

		if (delayValue > delayForApplyForce - 0.4f && !wasReadySound)
		{
			wasReadySound = true;
			WeaponSound.PlaySoundWithType(WeaponSoundType.OnReady);
		}
	}

    void ClampPosition()
    {
        if (IsNeedClampPositionBottom)
        {
            CachedRigidbody.position = new Vector2(CachedRigidbody.position.x, minY);
        }
        
        if (IsNeedClampPositionTop)
        {
            CachedRigidbody.position = new Vector2(CachedRigidbody.position.x, maxY);
        }
    }

	void NoAmmo()
    {
        WeaponSound.PlaySoundWithType(WeaponSoundType.NoAmmo);
       	SingletonMonoBehaviour<CameraController>.Instance.NoAmmoActions();

		SingletonMonoBehaviour<VibrationManager>.Instance.PlayVibration(VibrationType.NotificationError);
    }

    void PlayShootAnimation()
    {
       	if (CachedSkeletonAnimation != null)
        {
            foreach (var weaponAnimation in animationsOnFire)
            {
				// Minigun fire animations go on track 1 and all others on track 0. SetAnimation
				// replaces the track's current animation, so with several entries the last one is
				// what remains.
				bool needAdd = GunType == GunType.MiniGun || GunType == GunType.TutorialMiniGun;
				CachedSkeletonAnimation.State.SetAnimation(needAdd ? 1 : 0, weaponAnimation.animationName, false);
            }

            foreach (var weaponAnimation in animationsOnFireSecond)
            {
                CachedSkeletonAnimation.State.AddAnimation(1, weaponAnimation.animationName, false, 0);
            }
        }
    }
    #endregion

    protected virtual void Shoot()
    {
		// Easy difficulty doubles the bottom force, which AddForceToWeapon uses for rotations
		// between 90 and 270 degrees.
		float downForceMultiplier = SingletonMonoBehaviour<LevelManager>.Instance.CurrentWeaponFlyDifficultType == WeaponFlyDifficultType.Easy ? 2 : 1;
		AddForceToWeapon(forceForTapTop, forceForTapRight, forceForTapDown * downForceMultiplier, forceForTapLeft);

       	FireActivity();

        // The DebugManager flag picks between the two configured vibration types.
        SingletonMonoBehaviour<VibrationManager>.Instance.PlayVibration(SingletonMonoBehaviour<DebugManager>.Instance.IsPlayFirstVibration ? vibrationType : secondVibrationType);

        // Arsenal weapons keep their ammo. Only real weapons rotate, shake the camera and report
        // the shot angle.
        CreateBullet(bulletType, !IsArsenalWeapon);
        CreateSleeve();

        if (!IsArsenalWeapon)
        {
            RotateWeapon();

			if (isNeedShakeCamera)
			{
				SingletonMonoBehaviour<CameraController>.Instance.ShakeCamera(CameraShakeType.HeavyShot);
			}

			if (OnWeaponShot != null)
			{
				OnWeaponShot(CachedTransform.localEulerAngles.z + START_WEAPON_ANGLE);
			}
        }
		else
		{
			if (OnWeaponFakeShot != null)
			{
				OnWeaponFakeShot(GunType);
			}
		}
    }

	protected virtual void PlayEffect()
	{
		CreateEffect(IsArsenalWeapon ? WeaponEffectType.OnFakeShot : WeaponEffectType.OnShot, effectTransform);
	}

	protected void CreateEffect(WeaponEffectType type, Transform parent)
	{
		GameObject effect = WeaponEffect.PlayEffect(type, Vector3.zero, parent);
		EffectManager.ResetEffect(effect);
		effect.transform.localEulerAngles = Vector3.zero;
	}

    protected virtual void CreateBullet(BulletType type, bool isDecreaseBullet = true)
	{
        if (isDecreaseBullet)
        {
            CurrentLevel.AddBullets(-1);   
        }

		if (type != BulletType.None)
		{
			// Bullets come from the object pool by type and start at effectTransform, aimed along
			// the weapon's rotation plus START_WEAPON_ANGLE. BulletType.None still spends ammo
			// above but creates no bullet.
			BulletBase bullet = ObjectPoolHelper.Clone(SingletonMonoBehaviour<ContentManager>.Instance.GetBulletByType(type).gameObject).GetComponent<BulletBase>();
			bullet.InitBullet(CachedTransform.localEulerAngles.z + START_WEAPON_ANGLE, effectTransform.position, CachedRigidbody, IsArsenalWeapon);
		}
	}

    protected virtual void CreateSleeve()
    {
        if (sleeveType != SleeveType.None)
        {
			Vector3 position = CachedTransform.position;
			if (sleeveTransform != null)
			{
				position = sleeveTransform.position;
			}

            // The sleeve is positioned after StartActivity, at sleeveTransform when assigned and
            // otherwise at the weapon's pivot.
            SleeveBase sleeve = ObjectPoolHelper.Clone(SingletonMonoBehaviour<ContentManager>.Instance.GetSleeveByType(sleeveType).gameObject).GetComponent<SleeveBase>();
			sleeve.StartActivity(CachedTransform.localEulerAngles.z + START_WEAPON_ANGLE, sleeveForce, sleeveAngularVelocity, CachedRigidbody, IsArsenalWeapon);
			sleeve.transform.position = position;
        }
    }

    void RotateWeapon()
    {
        // Spin direction is -1 for rotations strictly between 0 and 180 and +1 otherwise. Easy
        // sets a fixed spin, so z = 45 gives -400. Hard adds 10 per shot in that direction, so
        // spin builds up. Other difficulties leave it alone.
        int directionAngularVelocity = CachedTransform.localEulerAngles.z > 0 && CachedTransform.localEulerAngles.z < 180 ? -1 : 1;

        switch (SingletonMonoBehaviour<LevelManager>.Instance.CurrentWeaponFlyDifficultType)
        {
			case WeaponFlyDifficultType.Easy:
				CachedRigidbody.angularVelocity = directionAngularVelocity * setAngularVelocity;
				break;
			
			case WeaponFlyDifficultType.Hard:
				CachedRigidbody.angularVelocity += directionAngularVelocity * addedAngularVelocity;
				break;
				
            default:
                break;
        }
    }

    void UpdateAnimationShine()
    {
        float angle = CachedTransform.localEulerAngles.z;
        float time = 0;

		if (angle <= START_WEAPON_ANGLE)
		{
			time = Mathf.Lerp(shineAnimationTime, 0, angle / START_WEAPON_ANGLE);
		}
		else if (angle <= 180)
		{
			time = Mathf.Lerp(0, shineAnimationTime, (angle - START_WEAPON_ANGLE) / START_WEAPON_ANGLE);
		}
		else if (angle <= 270)
		{
			time = Mathf.Lerp(shineAnimationTime, 0, (angle - 180) / START_WEAPON_ANGLE);
		}
		else
		{
			time = Mathf.Lerp(0, shineAnimationTime, (angle - 270) / START_WEAPON_ANGLE);
		}

		if (CachedSkeletonAnimation != null)
		{
			CachedSkeletonAnimation.State.GetCurrent(0).TrackTime = time;
		}
    }

	/// <summary>
	/// Empty hook that GameManagerOn_GameStateChanged calls after adjusting the render depth.
	/// </summary>
	protected virtual void OnGameStateChanged (GameState prevState, GameState nextState)
    {
    }
	#endregion

	#region handlers
	void GameScreen_OnFireButtonDown ()
    {
		OnDownEvent();
    }

	void GameScreen_OnFireButtonUp ()
	{
		OnUpEvent();
	}

	void SelectWeaponScreen_OnWeaponDown (GunType inGunType)
	{
		// Selection-screen presses reach only the arsenal copy of the matching gun type, while
		// GameScreen fire events reach every enabled weapon.
		if(inGunType == GunType && IsArsenalWeapon)
		{
			OnDownEvent();
		}
	}

	void SelectWeaponScreen_OnWeaponUp (GunType inGunType)
	{
		if(inGunType == GunType && IsArsenalWeapon)
		{
			OnUpEvent();
		}
	}

    protected virtual void OnPlayGameClick ()
	{
		SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () => 
		{
			// Added 0.1 s after the click with the default ForceMode2D.Force, so it acts as a
			// force over one physics step rather than as an impulse.
			CachedRigidbody.AddForce(Vector2.up * startImpulseForce);
		}, 
		0.1f);
	}

	void GameManagerOn_GameStateChanged(GameState prevState, GameState nextState)
	{
		// Keeps the render object at z 0 during Game, Result and Pause and moves it to z -100 in
		// every other state, before subclasses react.
		renderingGameObject.transform.localPosition = new Vector3(renderingGameObject.transform.localPosition.x, renderingGameObject.transform.localPosition.y, nextState == GameState.Game || nextState == GameState.Result || nextState == GameState.Pause ? 0 : -100);

		OnGameStateChanged(prevState, nextState);
	}
	#endregion
}
