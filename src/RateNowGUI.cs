/*
 * Shows a rating request popup. Its message comes from the "comment" language entry, and the
 * stored play count fills in its "#" placeholder. Yes records HAS_RATED, opens the store page and
 * closes the popup. No only closes it.
 */
using UnityEngine;

/// <summary>
/// rate now GU.
/// </summary>
public class RateNowGUI : MonoBehaviour
{
	public SpriteText txtMessage;
	
	public SimpleSprite imgBackground;
	
	
    private AnimUtil animUtil;

    private AudioUtil audioUtil;
	
	
	void Awake()
	{
		audioUtil = AudioUtil.GetInstance();
		animUtil = AnimUtil.GetInstance();
		
		GameUtil gameUtil = GameUtil.GetInstance();
		
        if (gameUtil.isIPad) {
        	gameUtil.SetBackgroundImage(imgBackground);
		}
	}
	
	void OnEnable()
	{
		// Falls back to 0 when no play count has been saved.
		int playTimes = PlayerPrefs.GetInt("PLAYED_TIMES", 0);
		
		string message = Language.Get("comment");
        message = message.Replace("\\n", "\n\n");
		// Every "#" becomes the count, so with 5 plays "played # times" reads "played 5 times".
		message = message.Replace("#", playTimes + string.Empty);
		
		txtMessage.Text = message;
	}

    /// <summary>
    /// Clicks the rate now.
    /// </summary>
    private void BtnYesClicked()
    {
        audioUtil.PlayButtonClickedSound();

        PrefsUtil.SetBool("HAS_RATED", true);

        string url = string.Empty;
        {
			url = "market://details?id=com.quatevio.battlefindthedifference";
        }
        Application.OpenURL(url);

        animUtil.HidePopUpBoardAnim();
    }

    /// <summary>
    /// Clicks the later now.
    /// </summary>
    private void BtnNoClicked()
    {
        audioUtil.PlayButtonClickedSound();
        animUtil.HidePopUpBoardAnim();
    }
}
