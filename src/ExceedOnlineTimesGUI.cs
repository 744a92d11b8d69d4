/*
 * Shows a popup saying the online play limit has been reached. Its text comes from the
 * "online_limit" language entry. The yes button opens the shop and closes whichever online end
 * board is still active. The no button only closes the popup.
 */
using UnityEngine;

/// <summary>
/// exceed online times GU.
/// </summary>
public class ExceedOnlineTimesGUI : GUIObject
{
	public OnlineCoopEndGUI onlineCoopEndGUI;
	
	public OnlineVSEndGUI onlineVsEndGUI;
	
	public SpriteText txtMessage;
	
	
	public SimpleSprite imgBackground;
	
	private AnimUtil animUtil;
	
	
    protected override void Awake()
    {
        base.Awake();

        animUtil = AnimUtil.GetInstance();
		
		GameUtil gameUtil = GameUtil.GetInstance();
		
        if (gameUtil.isIPad) {
        	gameUtil.SetBackgroundImage(imgBackground);
		}
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        string message = Language.Get("online_limit");
        // The stored text holds a literal backslash-n, which becomes two real newlines: "A\\nB"
        // shows as A, a blank line, then B.
        message = message.Replace("\\n", "\n\n");

        txtMessage.Text = message;
    }

    /// <summary>
    /// Clicks the go to shop.
    /// </summary>
    private void BtnYesClicked()
    {
        audioUtil.PlayButtonClickedSound();
		
		GameUtil gameUtil = GameUtil.GetInstance();
		gameUtil.GoToShop(base.gameObject);
				
		// Each board is checked for null separately, so the popup still works when only one of
		// them is assigned.
		if (onlineCoopEndGUI != null && onlineCoopEndGUI.gameObject.active)
		{
			onlineCoopEndGUI.gameObject.SetActiveRecursively(false);	
		}
		
		if (onlineVsEndGUI != null && onlineVsEndGUI.gameObject.active)
		{
			onlineVsEndGUI.gameObject.SetActiveRecursively(false);
		}
    }

    /// <summary>
    /// Clicks the continue now.
    /// </summary>
    private void BtnNoClicked()
    {
        audioUtil.PlayButtonClickedSound();
        animUtil.HidePopUpBoardAnim();
    }
}
