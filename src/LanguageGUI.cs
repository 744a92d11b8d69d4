/*
 * Lets the player choose English, Chinese or Arabic with radio buttons. The button that is
 * selected on enable matches the current language, with Arabic mapped to radZA and any other code
 * to radEN.
 */
using UnityEngine;

public class LanguageGUI : GUIObject {
	public UIRadioBtn radEN;
	public UIRadioBtn radZH;
	public UIRadioBtn radZA;
	
	public GameObject imgTitle;
	public SimpleSprite imgBackground;

	protected override void OnEnable() {
		base.OnEnable();

        LanguageCode code = Language.CurrentLanguage();
        if (code == LanguageCode.ZH) {
			radZH.Value = true;			
		} else if (code == LanguageCode.AR) {
			radZA.Value = true;			
		} else {
			radEN.Value = true;			
		}
		
		GameUtil gameUtil = GameUtil.GetInstance();
		if (gameUtil.isIPad) {
			gameUtil.SetBackgroundImage(imgBackground);
		}
	}

	/// <summary>
	/// A language switch happens only if the selected button differs from the current language, so
	/// confirming the same choice does nothing.
	/// </summary>
	public void btnChangeLanguage () {
		audioUtil.PlayButtonClickedSound();
		
		LanguageCode currentLang = Language.CurrentLanguage();
		if (radZH.Value == true && currentLang != LanguageCode.ZH) {
			DoSwitchLanguage(LanguageCode.ZH);
		} else if (radZA.Value == true && currentLang != LanguageCode.AR) {
			DoSwitchLanguage(LanguageCode.AR);
		} else if (radEN.Value == true && currentLang != LanguageCode.EN) {
			DoSwitchLanguage(LanguageCode.EN);
		}
	}
	
	/// <summary>
	/// After switching, GUIUtil refreshes the other screens. OnEnable then runs again to re-sync
	/// the radio buttons and, through the base class, the screen itself.
	/// </summary>
	private void DoSwitchLanguage(LanguageCode langCode) {
		Language.SwitchLanguage(langCode);
		GUIUtil.GetInstance().SwtichLanguage();
		OnEnable();
	}

	void ClickBackToMainGUI() {
		GameUtil.GetInstance().BackToMainGUI();
	}
	
	protected override void UpdatedImages() {
		imgTitle.renderer.material.mainTexture = (Texture)Language.GetAsset("imgLanguageTitle");
	}
}
