/*
 * Names the PlayerPrefs keys used for saved progress, items, settings and online stats. Each value
 * equals its constant name, except PICTURE_TOTAL, which is stored as ITEM_PICTURE_TOTAL.
 */
using UnityEngine;

public class PrefName {

	public const string BEST_SCORE = "BEST_SCORE";
	
	public const string ITEM_TIP_AMOUNT = "ITEM_TIP_AMOUNT";
	
	public const string ITEM_CLOCK_AMOUNT = "ITEM_CLOCK_AMOUNT";
	
	public const string COIN_AMOUNT = "COIN_AMOUNT";
	
	public const string ITEM_PICTURE_NO = "ITEM_PICTURE_NO";
	
	public const string PICTURE_TOTAL = "ITEM_PICTURE_TOTAL";
	
	/// <summary>
	/// MainController reads this key as the literal string, so changing the value would make it
	/// read a different entry.
	/// </summary>
	public const string LAST_LEAVE_TIME = "LAST_LEAVE_TIME";
	
	public const string LAST_ADD_BONUS = "LAST_ADD_BONUS";
	
	public const string DISPLAY_ADS = "DISPLAY_ADS";
	
	public const string LIMIT_ONLINE_MP = "LIMIT_ONLINE_MP";
	
	public const string PLAY_SOUND = "PLAY_SOUND";

	/// <summary>
	/// Player reads and writes these online keys as literals, so a changed value would leave saved
	/// stats under the old key.
	/// </summary>
	public const string ONLINE_VS_WIN_COUNT = "ONLINE_VS_WIN_COUNT";
	
	public const string ONLINE_VS_LOSS_COUNT = "ONLINE_VS_LOSS_COUNT";
	
	public const string ONLINE_EXPERIENCE = "ONLINE_EXPERIENCE";
	public const string ONLINE_LEVELS = "ONLINE_LEVELS";
	
	public const string ONLINE_ROUNDS = "ONLINE_ROUNDS";
	
	public const string ONLINE_COOP_BEST_SCORE = "ONLINE_COOP_BEST_SCORE";
	
	public const string ONLINE_COOP_LEAVE_TIME = "ONLINE_COOP_LEAVE_TIME";
	
	public const string HAS_PAUSED_RECENTLY = "HAS_PAUSED_RECENTLY";
	
	public const string ONLINE_MP_PLAYED_DATE = "ONLINE_MP_PLAYED_DATE";
	
	public const string ONLINE_MP_PLAYED_TIMES = "ONLINE_MP_PLAYED_TIMES";

	public const string PLAYED_TIMES = "PLAYED_TIMES";
	
	public const string HAS_RATED = "HAS_RATED";
	
	public const string REGION = "REGION";
	
	public const string NEWS_COUNTER = "NEWS_COUNTER";
	
	public const string HAS_DISPLAYED_FAN = "HAS_DISPLAYED_FAN";
	
	public const string HAS_REGISTERED_GCM = "HAS_REGISTERED_GCM";

}
