/*
 * Shows the about screen, putting the iPad background in place on iPad, and returns to the main
 * menu when clicked.
 */
using UnityEngine;

public class AboutUsGUI: GUIObject {
	public SimpleSprite imgBackground;
	public GameUtil gameUtil;
	
	protected override void Awake(){
		base.Awake();
		
		gameUtil = GameUtil.GetInstance();
		
		if (gameUtil.isIPad){
			gameUtil.SetBackgroundImage(imgBackground);
		}
	}
		
	private void ClickBackToMainGUI(){
		gameUtil.BackToMainGUI();
	}
		

		
}
