/*
 * Fills one leaderboard row from a LeaderboardInfo: place, nickname, score, level and a gun icon
 * chosen by the entry's gun type. All of them are tinted with the player colour on the local
 * player's row and with the general colour otherwise. Init also sets which dividers and background
 * show, and UserNear can later hide one divider.
 */
using System;
using System.Text;
using UnityEngine;

public class LeaderboardSlot : MonoBehaviour
{
	public void Init(int playerPlace, LeaderboardInfo inLeaderboardInfo, bool isOurInfo = false, GUILayoutCell parentCell = null, bool isScrollSlot = true)
	{
		// Each call adds the layouter's object to the parent cell's LayoutHandlerObjects again.
		if (parentCell != null)
		{
			parentCell.LayoutHandlerObjects.Add(this.internalLayouter.gameObject);
		}
		// Resets both dividers to visible before the place-based rule at the end of Init may hide
		// the lower one.
		this.EnableLines(true);
		this.placeLabel.text = playerPlace.ToString();
		this.nameLabel.text = inLeaderboardInfo.nickname;
		// On the player's own row the name becomes "YOU" when the Game Center user name is empty
		// or the HTTP nickname doesn't contain it; user "Sam" with nickname "Sam_7" keeps "Sam_7".
		if (isOurInfo && (!SingletonMonoBehaviour<HTTPRequestManager>.Instance.Nickname.Contains(SingletonMonoBehaviour<GameCenterManager>.Instance.UserName) || SingletonMonoBehaviour<GameCenterManager>.Instance.UserName.Equals(string.Empty)))
		{
			this.nameLabel.text = "YOU";
		}
		this.scoreLabel.text = inLeaderboardInfo.value.Score.ToString();
		this.levelLabel.text = inLeaderboardInfo.value.Level.ToString();
		this.placeLabel.color = ((!isOurInfo) ? this.textColorGeneral : this.textColorPlayer);
		this.nameLabel.color = ((!isOurInfo) ? this.textColorGeneral : this.textColorPlayer);
		this.scoreLabel.color = ((!isOurInfo) ? this.textColorGeneral : this.textColorPlayer);
		this.gunSprite.color = ((!isOurInfo) ? this.textColorGeneral : this.textColorPlayer);
		this.levelLabel.color = ((!isOurInfo) ? this.textColorGeneral : this.textColorPlayer);
		this.starSprite.color = ((!isOurInfo) ? this.textColorGeneral : this.textColorPlayer);
		GunType gunType = (GunType)inLeaderboardInfo.value.GunType;
		GUIWeapon guiWeapon = SingletonMonoBehaviour<ContentManager>.Instance.GetGUIWeaponByType(gunType);
		if (gunType == GunType.PremiumAK47)
		{
			// Overrides the shared tint set above, so the premium gun icon keeps its own colour.
			this.gunSprite.color = this.goldenGunIconColor;
		}
		if (guiWeapon != null && !guiWeapon.LeaderboardSpriteName.Equals(string.Empty))
		{
			this.gunSprite.gameObject.SetActive(true);
			this.gunSprite.SetSprite(guiWeapon.LeaderboardSpriteName);
		}
		else
		{
			this.gunSprite.gameObject.SetActive(false);
		}
		this.playerBackground.SetActive(isOurInfo && isScrollSlot);
		// The lower divider is hidden for the player's own row and for place 50.
		this.downLineCell.gameObject.SetActive(!isOurInfo && playerPlace != 50);
	}

	public void UserNear(bool isUserUp)
	{
		// True hides the upper divider and false hides the lower one; neither comes back until
		// EnableLines or Init runs.
		if (isUserUp)
		{
			this.upLineCell.gameObject.SetActive(false);
		}
		else
		{
			this.downLineCell.gameObject.SetActive(false);
		}
	}

	public void EnableLines(bool isEnable)
	{
		this.upLineCell.gameObject.SetActive(true);
		this.downLineCell.gameObject.SetActive(isEnable);
	}

	private string GetLevelStr(int level)
	{
		StringBuilder stringBuilder = new StringBuilder(SingletonMonoBehaviour<LocalisationManager>.Instance.GetTextByKey(LVL_KEY));
		stringBuilder.Append(level.ToString());
		return stringBuilder.ToString();
	}

	private const string LVL_KEY = "ui.screen.leaderboard.slot.lvl";

	[SerializeField]
	private GUILayouter internalLayouter;

	[SerializeField]
	private tk2dTextMesh placeLabel;

	[SerializeField]
	private tk2dTextMesh nameLabel;

	[SerializeField]
	private tk2dTextMesh scoreLabel;

	[SerializeField]
	private tk2dTextMesh levelLabel;

	[SerializeField]
	private tk2dSprite gunSprite;

	[SerializeField]
	private tk2dSprite starSprite;

	[SerializeField]
	private Color textColorPlayer;

	[SerializeField]
	private Color textColorGeneral;

	[SerializeField]
	private Color goldenGunIconColor;

	[SerializeField]
	private GUILayoutCell upLineCell;

	[SerializeField]
	private GUILayouter upLineLayouter;

	[SerializeField]
	private GUILayoutCell downLineCell;

	[SerializeField]
	private GameObject playerBackground;
}
