/*
 * Shows a splash picture at startup and fades it out later. Awake takes the texture from
 * LLSplashManager, sizes the sprite and centres it on screen, turns tk2d UI input off and renders
 * the GUI camera once. FadeSplash waits delayFade seconds and tweens alpha to zero over fadeTime.
 * It then restores input, calls the callback and destroys the sprite.
 */
using System;
using System.Collections;
using UnityEngine;

public class GUISplashLoader : MonoBehaviour
{
	public Transform CachedTransform
	{
		get
		{
			if (this.cachedTransform == null)
			{
				this.cachedTransform = base.transform;
			}
			return this.cachedTransform;
		}
	}

	public tk2dBaseSprite SplashSprite
	{
		get
		{
			return this.splashSprite.Sprite;
		}
	}

	private void Awake()
	{
		LLSplashManager.SplashData splashData = LLSplashManager.GetSplashData(this.useLandscapeOrientation);
		this.splashSprite.texture = splashData.texture;
		this.splashSprite.spriteCollectionSize.type = tk2dSpriteCollectionSize.Type.PixelsPerMeter;
		this.splashSprite.spriteCollectionSize.pixelsPerMeter = 1f;
		this.splashSprite.anchor = tk2dBaseSprite.Anchor.LowerLeft;
		if (splashData.needRotate)
		{
			this.splashSprite.Sprite.CachedTransform.localRotation = Quaternion.Euler(0f, 0f, 90f);
		}
		LLFirebaseManager.Initialize();
		// Divides by the splash data's pixels per meter and by the root's x scale, so 100 pixels
		// per meter at root scale 0.5 gives a local scale of 0.02 on each axis.
		this.splashSprite.transform.localScale = Vector3.one / splashData.pixelsPerMeter / base.transform.root.localScale.x;
		this.splashSprite.anchor = tk2dBaseSprite.Anchor.MiddleCenter;
		// Integer division runs before the float cast, so a screen 1125 wide gives x = 562.
		this.splashSprite.transform.localPosition = new Vector3((float)(Screen.width / 2), (float)(Screen.height / 2), 100f);
		this.splashSprite.ForceBuild();
		this.splashSprite.Sprite.CachedRenderer.sortingLayerID = this.sortingLayerID;
		tk2dUIManager.Instance.InputEnabled = false;
		this.guiCamera.Render();
	}

	private void OnDestroy()
	{
		if (this.splashSprite != null)
		{
			this.splashSprite.Clear();
		}
		if (this.loadedTexture != null)
		{
			TextureHelper.Instance.UnloadTexture(this.loadedTexture);
			this.loadedTexture = null;
		}
	}

	public void FadeSplash(Action callback)
	{
		base.StartCoroutine(this.CoroutineFadeSplash(callback));
	}

	private IEnumerator CoroutineFadeSplash(Action callback)
	{
		yield return new WaitForSeconds(this.delayFade);
		// If the sprite is gone after the wait, no tween starts and the callback is not invoked.
		if (this.splashSprite && this.splashSprite.Sprite)
		{
			TweenColor tween = TweenColor.SetColor(this.splashSprite.Sprite.gameObject, new Color(1f, 1f, 1f, 0f), this.fadeTime);
			// Ignores the time scale, so the fade also runs while game time is scaled.
			tween.ignoreTimeScale = true;
			tween.SetOnFinishedDelegate(delegate(ITweener tweener)
			{
				tk2dUIManager.Instance.InputEnabled = true;
				this.splashSprite.gameObject.SetActive(false);
				if (callback != null)
				{
					callback();
				}
				UnityEngine.Object.Destroy(this.splashSprite.gameObject);
				this.splashSprite = null;
				base.gameObject.SetActive(false);
			});
		}
		yield break;
	}

	public const string formatNameLoader = "loader_{0}x{1}";

	[SerializeField]
	[SortingLayer(null)]
	private int sortingLayerID;

	[SerializeField]
	private float delayFade = 2f;

	[SerializeField]
	private float fadeTime;

	[SerializeField]
	private bool useLandscapeOrientation;

	[SerializeField]
	private tk2dSpriteFromTexture splashSprite;

	[SerializeField]
	private Camera guiCamera;

	private Transform cachedTransform;

	private Texture2D loadedTexture;
}
