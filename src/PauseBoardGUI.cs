/*
 * Shows the pause board with the current score and round, and an audio on/off toggle. Its buttons
 * resume play, go to the shop, or return to the main screen, each throttled by the base class's
 * CanClickButton.
 */
using UnityEngine;

public class PauseBoardGUI : GUIObject {
	public SpriteText roundNum;
	public SpriteText scoreTotal;
	public UIStateToggleBtn btnAudio;
	
	public GameObject imgTitle;
	public GameObject imgShop;
	public SimpleSprite imgBackground;
	
	private GameUtil gameUtil;
	private AnimUtil animUtil;
	
	protected override void Awake () {
		base.Awake();
		
		gameUtil = GameUtil.GetInstance();
		animUtil = AnimUtil.GetInstance();
		if (gameUtil.isIPad) {
			gameUtil.SetBackgroundImage(imgBackground);
		}
	}
	
	protected override void OnEnable () {
		base.OnEnable();
		
		// scoreTotal is optional. When it is assigned, the score text is filled in.
		if (scoreTotal) {
			scoreTotal.Text = gameUtil.GetCurrentScore().ToString();
		}
		// The round index is shown 1-based, so round 0 is displayed as "1".
		roundNum.Text = (gameUtil.GetCurrentRound() + 1).ToString();
		
		// Toggle state 0 means audio is on and state 1 means it is off, in both OnEnable and
		// AudioOnOff.
		if (audioUtil.GetAudioState()) {
			btnAudio.SetState(0);
		} else {
			btnAudio.SetState(1);
		}
	}

	void ClickBackToMainGUI () {
		if (CanClickButton()) {
			gameUtil.BackToMainGUI();
		}
	}
	
	public void ClickContinueGame () {
		if (CanClickButton()) {
			audioUtil.PlayButtonClickedSound();
			// HidePopUpBoardAnim is called right after objPopUpBoard is set to this board, and
			// only then is the game restarted.
			animUtil.objPopUpBoard = gameObject;
			animUtil.HidePopUpBoardAnim();
			gameUtil.StartGame();
		}
	}
	
	void GoToShop () {
		if (CanClickButton()) {
			audioUtil.PlayButtonClickedSound();
			gameUtil.GoToShop(gameObject);
		}
	}
	
	void AudioOnOff () {
		if (CanClickButton()) {
			audioUtil.ClickBtnAudio();
			
			if (audioUtil.GetAudioState()) {
				btnAudio.SetState(0);
			} else {
				btnAudio.SetState(1);
			}
		}
	}
	
	protected override void UpdatedImages() {
		imgTitle.renderer.material.mainTexture = (Texture)Language.GetAsset("imgPauseTitle");
		imgShop.renderer.material.mainTexture = (Texture)Language.GetAsset("Main_Btn_Shop");
	}
}
