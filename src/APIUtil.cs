/*
 * Lazily creates one shared APIUtil and offers a coroutine that fetches the player's region over
 * HTTP, parses the JSON reply and saves its "region" value in PlayerPrefs under "REGION".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class APIUtil {
	
	private static APIUtil instance = null;
	
	public APIUtil(){
		
	}

	public static APIUtil GetInstance(){
		
		if (instance == null) {
			instance = new APIUtil ();
			instance.Init();
		}
		
		return instance;
	}
	
	//==============================================================
	// Private methods
	//==============================================================
	
	private void Init(){
		
	}	
	
	// API #1: Region
	public IEnumerator InitRegion(){
		
		string getRegionUrl = "http://api.region-service.example/api/get_region.php";
		WWW www = new WWW(getRegionUrl);
			
		// This suspends the coroutine until the request finishes, so InitRegion must be started
		// with StartCoroutine.
		yield return www;
				
		// On a network error, an empty body or JSON that does not parse, the saved region is left
		// unchanged.
		if(www.error == null){
				
			string jsonString = www.text;
		    if(jsonString != null && !jsonString.Equals(string.Empty)){
						
				Hashtable htJason = MiniJsonExtensions.hashtableFromJson(jsonString);
						
				if(htJason != null){
					string region = (string) htJason["region"];
					PlayerPrefs.SetString("REGION", region);
				}
			}
		}
	}
}
