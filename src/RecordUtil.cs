using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The player's saved records: items, images, best scores, play counts, levels and the unlimited
/// pack, all kept in PlayerPrefs under the PrefName keys.
/// </summary>
public class RecordUtil
{
	private const int startItemCount = 3;
	private const int imageCount = 10;
	private static RecordUtil instance;

	private RecordUtil()
	{
	}

	public static RecordUtil GetInstance()
	{
		if (instance == null) {
			instance = new RecordUtil();
		}
		return instance;
	}

	public int TipsItemCount {
		get { return PlayerPrefs.GetInt(PrefName.ITEM_TIP_AMOUNT, startItemCount); }
		set { PlayerPrefs.SetInt(PrefName.ITEM_TIP_AMOUNT, value); }
	}

	public int ClockItemCount {
		get { return PlayerPrefs.GetInt(PrefName.ITEM_CLOCK_AMOUNT, startItemCount); }
		set { PlayerPrefs.SetInt(PrefName.ITEM_CLOCK_AMOUNT, value); }
	}

	public int ImageCanPlayCount {
		get { return PlayerPrefs.GetInt(PrefName.ITEM_PICTURE_NO, imageCount); }
	}

	public int totalImageCount {
		get { return PlayerPrefs.GetInt(PrefName.PICTURE_TOTAL, imageCount); }
	}

	/// <summary>
	/// The three best Classic scores, best first: index 0, 1 or 2.
	/// </summary>
	public int GetBestScore(int index)
	{
		return PlayerPrefs.GetInt(PrefName.BEST_SCORE + index, 0);
	}

	/// <summary>
	/// Puts the score in its place among the three, shifting the lower ones down and dropping the last.
	/// </summary>
	public void SetBestScore(int score)
	{
		for (int i = 0; i < 3; ++i) {
			int best = GetBestScore(i);
			if (score > best) {
				PlayerPrefs.SetInt(PrefName.BEST_SCORE + i, score);
				score = best;
			}
		}
	}

	public int OnlineCoopBestScore {
		get { return PlayerPrefs.GetInt(PrefName.ONLINE_COOP_BEST_SCORE, 0); }
		set { PlayerPrefs.SetInt(PrefName.ONLINE_COOP_BEST_SCORE, value); }
	}

	/// <summary>
	/// Reports the score to Game Center; OnlineCoopEndGUI stores the best once it has compared it.
	/// </summary>
	public void SaveOnlineCoopBestScore(int score)
	{
		GameCenterBinding.reportScore(score, "findthedifference.coop_best_score");
	}

	public void AddPlayedTimes()
	{
		PlayerPrefs.SetInt(PrefName.PLAYED_TIMES, PlayerPrefs.GetInt(PrefName.PLAYED_TIMES, 0) + 1);
	}

	/// <summary>
	/// True until the unlimited pack is bought.
	/// </summary>
	public bool limitOnlineMP {
		get { return PrefsUtil.GetBool(PrefName.LIMIT_ONLINE_MP, true); }
	}

	private bool displayAds {
		get { return PrefsUtil.GetBool(PrefName.DISPLAY_ADS, true); }
	}

	public void PurchasedUnlimitedOnlineAndNoAds()
	{
		PrefsUtil.SetBool(PrefName.LIMIT_ONLINE_MP, false);
		PrefsUtil.SetBool(PrefName.DISPLAY_ADS, false);
		PlayerPrefs.Save();
		AdManager.HideBanner();
	}

	public void DisplayBannerAds()
	{
		if (displayAds) {
			AdManager.ShowBanner();
		}
	}

	public void HideBannerAds()
	{
		AdManager.HideBanner();
	}

	public void CacheInterstitial()
	{
		if (displayAds) {
			AdManager.CacheInterstitial();
		}
	}

	public void DisplayInterstitial()
	{
		if (displayAds) {
			AdManager.ShowInterstitial();
		}
	}

	/// <summary>
	/// The next level needs (level + 1) x 10 experience.
	/// </summary>
	public bool IsLevelUp(int level, int experience)
	{
		return experience >= (level + 1) * 10;
	}

	/// <summary>
	/// MainController.SetDailyBonus reads the leave time back with DateTime.Parse, in the invariant
	/// culture too.
	/// </summary>
	public void SaveGameRecord()
	{
		PlayerPrefs.SetString(PrefName.LAST_LEAVE_TIME, DateTime.Now.ToString(CultureInfo.InvariantCulture));
		PlayerPrefs.Save();
	}
}
