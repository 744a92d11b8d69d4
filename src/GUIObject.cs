/*
 * Base for screens. Awake registers the screen with GUIUtil. A language change only sets a flag,
 * and the next OnEnable turns it into a refresh of every child SpriteText and the images.
 * CanClickButton throttles buttons.
 */
using UnityEngine;
using System;

public class GUIObject: MonoBehaviour {
	
	private bool changedLanguage;
	
	protected AudioUtil audioUtil;
	protected GUIUtil guiUtil;
	
	protected System.DateTime lastClickedButtonTime;

	virtual protected void Awake(){
		audioUtil = AudioUtil.GetInstance();
		guiUtil = GUIUtil.GetInstance();
		guiUtil.RegisterGUIObject(this);
	}
	
	virtual protected void OnEnable(){
		lastClickedButtonTime = System.DateTime.MinValue;
		if (changedLanguage){
			SwtichLanguage();
		}
	}
	
	virtual protected void Start(){
		UpdatedImages();
	}
	
	public void NotifyLanguageChanged(){
		changedLanguage = true;
	}
	
	virtual protected void SwtichLanguage(){
		changedLanguage = false;
		
		SpriteText[] sprTexts = GetComponentsInChildren<SpriteText>();
		if (sprTexts != null && sprTexts.Length > 0){
			foreach (SpriteText sprText in sprTexts){
				sprText.LanguageChanged();
			}
		}
		
		UpdatedImages();
	}
	
	virtual protected void UpdatedImages(){}
	
	protected bool CanClickButton(){
		// A click is accepted only 800 ms after the last accepted one. OnEnable resets the time,
		// so the first click after showing always passes.
		if ((DateTime.Now - lastClickedButtonTime).TotalMilliseconds > 800){
			lastClickedButtonTime = DateTime.Now;
			return true;
		}
		return false;
	}
}
