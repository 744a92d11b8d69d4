/*
 * Keeps one shared registry of GUI objects, ignoring duplicate registrations, and tells each
 * registered object, in registration order, when the language changes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GUIUtil {
	
	private static GUIUtil instance = null;
	
	private List<GUIObject> guiObjects;
	
	public GUIUtil(){
		
	}
	
	private void Init(){
		
		guiObjects = new List<GUIObject>();
	}

	public static GUIUtil GetInstance(){
		
		if (instance == null) {
			instance = new GUIUtil ();
			instance.Init();
		}
		
		return instance;
	}
	
	public void RegisterGUIObject(GUIObject guiObject){
		// The Contains check makes registering twice harmless, so each object is notified once per
		// switch.
		if(!guiObjects.Contains(guiObject)){
			guiObjects.Add(guiObject);
		}
	}
	
	public void SwtichLanguage(){
		
		if(guiObjects != null && guiObjects.Count > 0){
			foreach(GUIObject go in guiObjects){
				go.NotifyLanguageChanged();
			}
		}
	}
}
