/*
 * Shows the daily bonus popup. Each time it is shown, it writes the tip and clock amounts that
 * MainController granted at startup, with a plus sign.
 */
using UnityEngine;

public class BonusGUI: GUIObject {
	public SpriteText txtTip;
	public SpriteText txtClock;

	public static int bonusTipAmount;
	public static int bonusClockAmount;
	
	public SimpleSprite imgBackground;
	
	public GameUtil gameUtil;
	
	protected override void Awake(){
		base.Awake();
		
		gameUtil = GameUtil.GetInstance();
		
		if (gameUtil.isIPad){
			gameUtil.SetBackgroundImage(imgBackground);
		}
	}	
	protected override void OnEnable(){
		base.OnEnable();
		
		// The text is rebuilt on every enable, so it always shows the amounts from the latest
		// bonus check.
		txtTip.Text = "+" + MainController.bonusTipAmount.ToString();
		txtClock.Text = "+" + MainController.bonusClockAmount.ToString();
	}
	
	private void ClickBackToMainGUI(){
		gameUtil.BackToMainGUI();
	}
}
