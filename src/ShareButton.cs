/*
 * Opens links and signs in to show the achievements or leaderboard UI.
 */
using UnityEngine;
using GooglePlayGames;

public class ShareButton : MonoBehaviour
{
	void Start ()
	{

	}

	void Update ()
	{
	}

	public void ShareLink (string S)
	{
		Application.OpenURL (S);
	}

	public void ShowAchievements ()
	{
		Social.localUser.Authenticate ((bool success) => {
			// handle success or failure
			if (success) {
				Social.ShowAchievementsUI ();
			} else {
				AutoFade.ShowError ("Authentication Failed.");
				// After a failed sign-in, the Play Games platform is activated.
				PlayGamesPlatform.Activate ();
			}
		});		
	}

	public void ShowLeaderBoard ()
	{
		Social.localUser.Authenticate ((bool success) => {
			// handle success or failure
			if (success) {
				PlayGamesPlatform.Instance.ShowLeaderboardUI ("LEADERBOARD_ID_PLACEHOLDER");
			} else {
				AutoFade.ShowError ("Authentication Failed.");
				PlayGamesPlatform.Activate ();
			}
		});
	}
}
