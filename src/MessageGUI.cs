using UnityEngine;

/// <summary>
/// message GU.
/// </summary>
public class MessageGUI : GUIObject
{			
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
	
	/// <summary>
	/// Sets the name of the message.
	/// </summary>
	/// <param name='messageName'>
	/// Message name.
	/// </param>
	public void SetMessageName(string messageName)
	{
		// This looks the text up by its localization key. SetMessage shows the given string as it
		// is.
		txtMessage.TextName = messageName;
		
		txtMessage.Text = Language.Get(messageName);
	}
	
	/// <summary>
	/// Sets the message.
	/// </summary>
	/// <param name='message'>
	/// Message.
	/// </param>
	public void SetMessage(string message)
	{
		txtMessage.Text = message;
	}
	
	/// <summary>
	/// hide the gui with a animation
	/// </summary>
	private void BtnContinueClicked()
	{
		audioUtil.PlayButtonClickedSound();
        animUtil.HidePopUpBoardAnim();
	}
}
