/*
 * Shows a mission's text and star progress: stars up to the current count get the completed color,
 * and the border turns to the completed color at three stars. A null mission leaves the view
 * unchanged.
 */
using UnityEngine;

public class GUIMissionProgressBar : MonoBehaviour {
	[SerializeField] private tk2dTextMesh missionText;

	[Header("Stars")]
	[SerializeField] private tk2dSprite[] starsSprites;
	[SerializeField] private Color disabledStarColor;
	[SerializeField] private Color completedStarColor;
	
	[Header("Border")]
	[SerializeField] private tk2dSlicedSprite borderSprite;
	[SerializeField] private Color inProgressColor;
	[SerializeField] private Color completedColor;

	public void SetProgress (MissionBase mission) {
		if (mission != null) {
			int currentStar = mission.GetCurrentStarCount ();
			missionText.text = mission.CurrentMissionText (mission.ValueByStar);

			for (int i = 0; i < starsSprites.Length; i++) {
				// With 2 stars earned, sprites 0 and 1 pass i + 1 <= 2 and sprite 2 keeps the
				// disabled color.
				starsSprites [i].color = i + 1 <= currentStar ? completedStarColor : disabledStarColor;
			}

			borderSprite.color = currentStar == 3 ? completedColor : inProgressColor;
		}
	}
}
