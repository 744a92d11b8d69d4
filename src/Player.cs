/*
 * Holds one player's id, name and online stats. InitMyStats loads the local player's stats from
 * PlayerPrefs, and every change is saved back. A win adds 5 experience, a loss 2 and a coop round
 * 1. After each addition RecordUtil decides whether the level rises. Wins and levels are reported
 * to Game Center.
 */
using UnityEngine;

public class Player
{
	private string id;
	
	private string name;
	
	public int onlineLevel;
	
	public int onlineVSWinCount;
	
	public int onlineVSLossCount;
	
	public int onlineExperience;
	
	public string photoPath;
	
	public bool isReady;
	
	public bool hasDisconnected;
	
	public bool isHost;
	
	public Player (string _id, string _name)
	{
		id = _id;
		name = _name;
		
		photoPath = string.Empty;
		
		isReady = false;
		isHost = false;
		
		hasDisconnected = false;
	}
	
	public string ID{
		get { return id; }
		set { id = value; }
	}
	
	public string Name{
		get { return name; }
		set { name = value; }
	}
	
	public void InitMyStats(){
		// These literal keys equal the PrefName values, so the two must stay the same.
		onlineLevel = PlayerPrefs.GetInt("ONLINE_LEVELS", 0);
		onlineVSWinCount = PlayerPrefs.GetInt("ONLINE_VS_WIN_COUNT", 0);
		onlineVSLossCount = PlayerPrefs.GetInt("ONLINE_VS_LOSS_COUNT", 0);
		onlineExperience = PlayerPrefs.GetInt("ONLINE_EXPERIENCE", 0);
	}
	
	public void AddOnlineVSWinCount() {
		onlineVSWinCount++;
		AddExperience(5);
		PlayerPrefs.SetInt("ONLINE_VS_WIN_COUNT", onlineVSWinCount);	
		GameCenterBinding.reportScore( onlineVSWinCount, "findthedifference.win_rounds" );
	}
	
	public void AddOnlineVSLossCount() {
		onlineVSLossCount++;
		AddExperience(2);
		PlayerPrefs.SetInt("ONLINE_VS_LOSS_COUNT", onlineVSLossCount);	
	}
	
	public void AddOnlineCoopExpEachRound(){
		AddExperience(1);
	}
	
	private void AddExperience(int expToAdd){
		onlineExperience += expToAdd;
		
		RecordUtil recordUtil = RecordUtil.GetInstance();
		// At most one level is gained per call, even if the experience would cover more.
		if (recordUtil.IsLevelUp(onlineLevel, onlineExperience)){
			AddOnlineLevel();
		}
		
		PlayerPrefs.SetInt("ONLINE_EXPERIENCE", onlineExperience);	
	}
	
	private void AddOnlineLevel(){
		onlineLevel++;		
		PlayerPrefs.SetInt("ONLINE_LEVELS", onlineLevel);	
		GameCenterBinding.reportScore( onlineLevel, "findthedifference.levels" );
	}
	
}
