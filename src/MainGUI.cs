using System.Collections;
using UnityEngine;

/// <summary>
/// Main menu: opens each screen, and asks for a rating every fifth play until the player has rated.
/// </summary>
public class MainGUI : GUIObject {
	public GameObject GameGUI;
	public GameObject VSLocalGUI;
	public GameObject OnlineTypeSelectionGUI;
	public GameObject ExceedOnlineTimesGUI;
	public GameObject RankGUI;
	public GameObject AboutUsGUI;
	public GameObject LanguageGUI;
	public GameObject RateNowGUI;
	
	private GameUtil gameUtil;
	private AnimUtil animUtil;
	private MultiplayerUtil multiplayerUtil;
	
	protected override void Awake () {
		base.Awake();
		
		gameUtil = GameUtil.GetInstance();
		animUtil = AnimUtil.GetInstance();
		multiplayerUtil = MultiplayerUtil.GetInstance();
	}
	
	protected override void OnEnable () {
		base.OnEnable();
		
		gameUtil.gameMode = GameMode.Main;
		audioUtil.PlayMainMenuBGMusic();
		int playedTimes = PlayerPrefs.GetInt(PrefName.PLAYED_TIMES, 0);
		if (!PrefsUtil.GetBool(PrefName.HAS_RATED) && playedTimes > 0 && playedTimes % 5 == 0) {
			StartCoroutine(ShowRateNow());
		}
	}
	
	/// <summary>
	/// Delayed, so that the prompt comes after the menu is up, and until no other popup is showing.
	/// </summary>
	private IEnumerator ShowRateNow () {
		yield return new WaitForSeconds(0.5f);
		while (animUtil.objPopUpBoard != null) {
			yield return null;
		}
		animUtil.ShowPopUpBoardAnim(RateNowGUI);
	}
	
	void ClickClassicGame () {
		StartLocalGame(GameMode.Classic, GameGUI);
	}
	
	void ClickVSGame () {
		StartLocalGame(GameMode.VS, VSLocalGUI);
	}
	
	void ClickOnlineGame () {
		if (multiplayerUtil.CanPlayOnlineMultiplayer()) {
			OpenScreen(GameMode.ONLINE, OnlineTypeSelectionGUI);
		} else if (CanClickButton()) {
			audioUtil.PlayButtonClickedSound();
			gameUtil.gameMode = GameMode.SHOP;
			gameUtil.objGameGUI = gameObject;
			animUtil.ShowPopUpBoardAnim(ExceedOnlineTimesGUI);
		}
	}
	
	void ClickShop () {
		if (CanClickButton()) {
			audioUtil.PlayButtonClickedSound();
			gameUtil.gameMode = GameMode.SHOP;
			gameUtil.objGameGUI = gameObject;
			gameUtil.GoToShop(null);
		}
	}
	
	void ClickRank () {
		OpenScreen(GameMode.Rank, RankGUI);
	}
	
	void ClickAboutUs () {
		OpenScreen(GameMode.AboutUs, AboutUsGUI);
	}
	
	void ClickLanguage () {
		OpenScreen(GameMode.Language, LanguageGUI);
	}
	
	/// <summary>
	/// A finished online match must not steer local play, and round 0 loads from the shuffled list.
	/// </summary>
	private void StartLocalGame (GameMode mode, GameObject screen) {
		multiplayerUtil.gameMode = OnlineGameMode.UNKNOWN;
		gameUtil.ShuffleImages();
		OpenScreen(mode, screen);
	}
	
	private void OpenScreen (GameMode mode, GameObject screen) {
		if (CanClickButton()) {
			audioUtil.PlayButtonClickedSound();
			gameUtil.gameMode = mode;
			gameUtil.objGameGUI = screen;
			animUtil.ChangeSceneAnim(screen);
			gameObject.SetActiveRecursively(false);
		}
	}
}
