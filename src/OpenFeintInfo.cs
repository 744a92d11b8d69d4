using UnityEngine;

//You can also store these values in PlayerPrefs or on a server somewhere if you don't want to have the security keys in plain text. 
//If you set in PlayerPrefs be sure to NEVER overwrite already set values unless you mean to do so for new values. JIC this is a concern.
public class OpenFeintInfo{
	/// <summary>
	/// Constant values used by the OpenFeint service. The leaderboard value is the identifier the
	/// service expects.
	/// </summary>
	public const string name = "Battle Find the Difference";
	public const string key = "YOUR_OPENFEINT_KEY";
	public const string secret = "YOUR_OPENFEINT_SECRET";
	
	//IT IS A REALLY GOOD IDEA TO INCLUDE AN ID NUMBER TO KEEP OPENFEINT HAPPY. 
	//NEVER EVER SHOW ANYTHING ELSE THAT THINGS THAT ARE WITHIN THESE APP BOUNDS
	//IF YOU DO NOT LISTENT TO US WE WILL MOST LIKELY REJECT YOUR APP FOR OPENFEINT CONTENT REVIEW
	public const string id = "YOUR_OPENFEINT_APP_ID";
	
	public const string leaderboard = "1175807";
	
}
