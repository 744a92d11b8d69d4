/*
 * Runs the round flow of a find-the-difference game as a lazily created singleton shared by the
 * GUI code. Init loads textures, classifies the screen shape and fills two lists of image ids. A
 * game runs InitGameDetect, which calls ChangeRound, and then AddBingoTime for each find in single
 * player and co-op or AddVSBingoTime in versus; these pause play and advance currentRound when a
 * round ends. Round timers are written into static fields of GameGUI or OnlineCoopGUI, and the
 * stars in imgStarArr show progress. The online image order moves between devices as a comma
 * string.
 */
using System.Text.RegularExpressions;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

/**
 * Game utilities, this class hold all the shared variables and handle most of the logics in Spot the Difference game
 */
public class GameUtil
{
	/// <summary>
	/// Finds needed to clear a single-player or co-op round; AddBingoTime also indexes imgStarArr
	/// by the count before it rises, so that array needs at least this many entries.
	/// </summary>
	private const int bingoLimit = 5;
	private static GameUtil instance;

	public GameObject pointLeft;
	public GameObject pointRight;
	public GameObject objGameGUI;
	public GameObject objMainGUI;
	public GameObject objShopGUI;
	public GameObject vsGameEndGUI;
	public GameObject tmpGUI;
	public GameObject tmpBoard;

	private SimpleSprite imgLeft;
	private SimpleSprite imgRight;
	public SimpleSprite[] imgStarArr;
	private Texture starLock;
	private Texture starOpen;

	public Texture player1Star;
	public Texture player2Star;

	public Texture player1Marker;
	public Texture player2Marker;
	public Texture pendingMarker;

	/// <summary>
	/// Rounds won in the current versus match; their sum minus one picks the star that shows who
	/// won the latest round.
	/// </summary>
	public int player1WinCount = 0;
	public int player2WinCount = 0;
	public int player1RoundRecord = 0;
	public int player2RoundRecord = 0;

	public GameObject timeBar;

	public GameStatus status;

	// Variable for game scene
	private GameObject markerLeft;
	private GameObject markerRight;
	public bool countPlayedTimes = true;
	private int currentRound = 0;
	/// <summary>
	/// Offline image ids, shuffled per game and indexed by currentRound in Classic and VS.
	/// </summary>
	private List<int> localImageList;
	private List<int> onlineImageList;
	private int totalBingoCount = 0;
	private int currentScore = 0;

	public GameMode gameMode;

	private AudioUtil audioUtil;
	private AnimUtil animUtil;
	private RecordUtil recordUtil;
	private MultiplayerUtil multiplayerUtil;

	public bool isIPad;
	public bool is16Ratio;

	/// <summary>
	/// Seconds allowed per round, indexed by currentRound: round 0 gets 90 and round 8 gets 50,
	/// with later rounds shrinking by fractions of a second. In Classic and ONLINE_COOP,
	/// currentRound must stay below its length.
	/// </summary>
	private float[] roundTime = {90, 85, 80, 75, 70, 65, 60, 55, 50, 48, 45, 44, 43, 42, 41, 40, 
								39, 38, 37, 36, 35, 34, 33, 32, 31, 30, 29, 28, 27, 26, 25, 24.8f,
								24.6f, 24.1f, 23.6f, 23.1f, 22.9f, 22.7f, 22.5f, 22.3f, 22.1f, 21.9f,
								21.7f, 21.5f, 21.3f, 21.1f, 20.9f, 20.7f, 20.5f, 20.3f, 20.1f, 19.9f, 
								19.7f, 19.5f, 19.3f, 19.1f, 18.9f, 18.7f, 18.5f, 18.3f, 18.1f, 17.9f, 
								17.7f, 17.5f, 17.3f, 17.1f, 16.9f, 16.7f, 16.5f, 16.3f, 16.1f, 15.9f, 
								15.7f, 15.5f, 15.3f, 15.1f, 14.9f, 14.7f, 14.5f, 14.3f, 14.1f, 13.9f, 
								13.7f, 13.5f, 13.3f, 13.1f, 12.9f, 12.7f, 12.5f, 12.3f };

	public GameUtil()
	{
	}

	/// <summary>
	/// The other singletons are cached first because InitImageList reads recordUtil.
	/// </summary>
	public void Init()
	{
		audioUtil = AudioUtil.GetInstance();
		animUtil = AnimUtil.GetInstance();
		recordUtil = RecordUtil.GetInstance();
		multiplayerUtil = MultiplayerUtil.GetInstance();
	
		localImageList = new List<int>();
		onlineImageList = new List<int>();
	
		// Orders the sides so the ratio is long over short in either orientation: 1920x1080 gives
		// 1.78 and sets is16Ratio, 960x640 gives 1.5 and clears both flags, and 1024x768 gives
		// 1.33 and sets isIPad.
		int longSize = Screen.width;
		int shortSize = Screen.height;
		if (longSize < shortSize) {
			longSize = shortSize;
			shortSize = Screen.width;
		}
		float phoneRatio = 1.0f * longSize / shortSize;
		// ref: http://en.wiki.mobile9.com/ratio/
		if (phoneRatio >= 1.6f) {
			// iPhone 5, Galaxy S 3/4, Sony Xperia Z1(1920x1080)
			is16Ratio = true;
			isIPad = false;
		} else if (phoneRatio >= 1.4f) {
			is16Ratio = false;
			isIPad = false;
		} else {
			isIPad = true;
		}

		starLock = Resources.Load("imgStarLock") as Texture;
		starOpen = Resources.Load("imgStar") as Texture;
		player1Marker = Resources.Load("markerPlayer1") as Texture;
		player2Marker = Resources.Load("markerPlayer2") as Texture;
		pendingMarker = Resources.Load("markerPending") as Texture;

		player1Star = Resources.Load("imgStarPlayer1") as Texture;
		player2Star = Resources.Load("imgStarPlayer2") as Texture;
		
		InitImageList();
	}

	public static GameUtil GetInstance()
	{
		if (instance == null) {
			instance = new GameUtil();
			instance.Init();
		}
		return instance;
	}

	// Just run once to set image id as 0-9 image id to be used to internal
	private void InitImageList() {
		// Local ids run from 0 to ImageCanPlayCount-1 and online ids from 0 to totalImageCount-1;
		// a count of 3 gives [0, 1, 2].
		if (localImageList == null) {
			localImageList = new List<int>();
		}
		localImageList.Clear();
		for (int i = 0; i < recordUtil.ImageCanPlayCount; ++i) {
			localImageList.Add(i);
		}

		if (onlineImageList == null) {
			onlineImageList = new List<int>();
		}
		onlineImageList.Clear();
		for (int i = 0; i < recordUtil.totalImageCount; ++i) {
			onlineImageList.Add(i);
		}
	}

	// Update the image count again (when right image is downloaded)
	public void UpdateImageList() {
		// Rebuilds the local list in order, so an earlier shuffle is lost until ShuffleImages runs
		// again.
		localImageList.Clear();
		for (int i = 0; i < recordUtil.ImageCanPlayCount; ++i) {
			localImageList.Add(i);
		}
	}

	public void ShuffleImages() {
		for (int i = 0; i < localImageList.Count; ++i) {
			int tmp = localImageList[i];
			// Random.Range with int arguments excludes the upper bound, so the index always stays
			// inside the list.
			int randomIndex = Random.Range(0, localImageList.Count);
			localImageList[i] = localImageList[randomIndex];
			localImageList[randomIndex] = tmp;
		}
	}

	public void ShuffleImagesForOnlineMode() {
		for (int i = 0; i < onlineImageList.Count; ++i) {
			int tmp = onlineImageList[i];
			int randomIndex = Random.Range(0, onlineImageList.Count);
			onlineImageList[i] = onlineImageList[randomIndex];
			onlineImageList[randomIndex] = tmp;
		}
	}

	// Initialise game when game start
	public void InitGameDetect()
	{
		// Needs pointLeft, pointRight, imgStarArr and gameMode set beforehand, because it caches
		// both sprites, locks every star and loads round 0.
		currentScore = 0;
		totalBingoCount = 0;
		currentRound = 0;
		imgLeft = pointLeft.GetComponent<SimpleSprite>();
		imgRight = pointRight.GetComponent<SimpleSprite>();

		foreach (SimpleSprite starBoard in imgStarArr)
			starBoard.renderer.material.mainTexture = starLock;

		ChangeRound();

		animUtil.ShowRoundBoardAnim();
	}

	// Change material texutre for the game objects
	public void ChangeRound()
	{
		// Offline modes index localImageList directly; online modes fall back to the last id once
		// the round passes the end of the list, so round 5 of a four-entry list uses entry 3. The
		// new markers replace the references in markerLeft and markerRight.
		int imageId = 0;
		if (gameMode == GameMode.VS || gameMode == GameMode.Classic) {
			imageId = localImageList[currentRound];
		} else {
			if (currentRound < onlineImageList.Count) {
				imageId = onlineImageList[currentRound];
			} else {
				imageId = onlineImageList[onlineImageList.Count - 1];
			}
		}
		GameObject obj = Resources.Load("_Marker/Marker" + imageId) as GameObject;
		markerLeft = Object.Instantiate(obj, pointLeft.transform.position, pointLeft.transform.rotation) as GameObject;
		markerRight = Object.Instantiate(obj, pointRight.transform.position, pointRight.transform.rotation) as GameObject;
		markerLeft.transform.parent = pointLeft.transform;
		markerRight.transform.parent = pointRight.transform;	
		imgLeft.renderer.material.mainTexture = Resources.Load("_ImageA/" + imageId + "A") as Texture;
		imgRight.renderer.material.mainTexture = Resources.Load("_ImageB/" + imageId + "B") as Texture;

		if (timeBar != null) {
			timeBar.transform.localScale = new Vector3(1.0f, 0, 1.0f);
		}
		// Classic and co-op get a fresh countdown and relocked stars; both versus modes only clear
		// per-round finds and keep the match stars.
		switch (gameMode) {
			case GameMode.Classic:
				GameGUI.remainTime = roundTime[currentRound];
				GameGUI.countDownSecond = roundTime[currentRound];
				GameGUI.playedTimesUpSound = false;
				foreach (SimpleSprite starBoard in imgStarArr)
					starBoard.renderer.material.mainTexture = starLock;
				break;
			case GameMode.ONLINE_COOP:
				OnlineCoopGUI.remainTime = roundTime[currentRound];
				OnlineCoopGUI.countDownSecond = roundTime[currentRound];
				OnlineCoopGUI.playedTimesUpSound = false;
				foreach (SimpleSprite starBoard in imgStarArr)
					starBoard.renderer.material.mainTexture = starLock;
				break;
			case GameMode.ONLINE_VS:
				player1RoundRecord = 0;
				player2RoundRecord = 0;
				break;
			case GameMode.VS:
				player1RoundRecord = 0;
				player2RoundRecord = 0;
				break;
		}
	}

	// Increase the total bingo time, and change the round if necessary
	public bool AddBingoTime()
	{
		bool hasFinished = false;

		// Change the star color
		imgStarArr[totalBingoCount].renderer.material.mainTexture = starOpen;
		// The find is scored before the count rises: the third find lights star 2 and adds 90 when
		// 15 seconds have elapsed.
		currentScore += CountScore();
		totalBingoCount++;

		// The fifth find ends the round and returns true. Online co-op only saves a higher best
		// score. Other modes show the next round board while images remain, and otherwise the
		// finish board.
		if (totalBingoCount == bingoLimit) {
			hasFinished = true;
			PauseGame();
			currentRound++;
			// Game End
			if (multiplayerUtil.gameMode == OnlineGameMode.COOP) {
				if (currentScore > recordUtil.OnlineCoopBestScore) {
					// New record,  need to update online
					recordUtil.SaveOnlineCoopBestScore(currentScore);
				}
			} else if (currentRound < recordUtil.ImageCanPlayCount) {
				totalBingoCount = 0;
				animUtil.ShowRoundBoardAnim();
				
				audioUtil.PlaySoundEffect(SoundEffectType.WinRound);
			} else {
				// Complete the final round: Show statistics
				animUtil.ShowPopUpBoardAnim(GameGUI.objStaticFinishBoard, 1.0f);
			}
		}
		return hasFinished;
	}
	
	/// <summary>
	/// The score drops 10 for each full 10 seconds elapsed, with a floor of 60: 0 to 9.9 s gives
	/// 100, 25 s gives 80, and 40 s or more gives 60. Other modes leave elapsed at 0 and score 100.
	/// </summary>
	public int CountScore()
	{
		float elapsedSeconds = 0.0f;
		if (gameMode.Equals(GameMode.Classic))
		{
			elapsedSeconds = GameGUI.countDownSecond - GameGUI.remainTime;
		}
		else if (gameMode.Equals(GameMode.ONLINE_COOP))
		{
			elapsedSeconds = OnlineCoopGUI.countDownSecond - OnlineCoopGUI.remainTime;
		}
		for (int i = 1; i < 5; ++i)
		{
			if (elapsedSeconds < (i * 10))
			{
				return 100 - (i - 1) * 10;
			}
		}
		return 60;
	}

	// VS Mode: Increase the total bingo time, and change the round if necessary
	public bool AddVSBingoTime(bool isMine)
	{
    	bool hasFinished = false;

    	if (isMine) {
    		player1RoundRecord++;
		} else {
			player2RoundRecord++;
		}
    	// The sum keeps the shared find count growing in versus.
    	totalBingoCount = player1RoundRecord + player2RoundRecord;

    	// Update current player's win count
    	if (player1RoundRecord > 2 || player2RoundRecord > 2) {
    		// The third find by either side wins the round. With one round already won by each
    		// player, a 3 to 1 round raises player 1 to 2 wins and puts player 1's star at index
    		// 2+1-1=2.
    		hasFinished = true;
    		// Pause all the action
    		PauseGame();
    		
    		// Add total round
    		currentRound++;

    		// this round finish, record winner
    		if (player1RoundRecord > player2RoundRecord) {
    			player1WinCount++;
    			imgStarArr[player1WinCount + player2WinCount - 1].renderer.material.mainTexture = player1Star;
    		} else {
    			player2WinCount++;
    			imgStarArr[player1WinCount + player2WinCount - 1].renderer.material.mainTexture = player2Star;
    		}
    		
    		// Online matches leave the next step to a caller of PlayNextRoundAnim.
    		if (!multiplayerUtil.isOnlineMultiplayer) {
    			PlayNextRoundAnim(null);
    		}
    	}

        return hasFinished;
	}

	/// <summary>
	/// A match ends when a side has won 3 rounds; the end board is then shown and the given online
	/// GUI is hidden. Otherwise the next round board appears with finds cleared. In co-op only the
	/// find count is reset.
	/// </summary>
	public void PlayNextRoundAnim(OnlineGameBase gameObject) {
		
		if (multiplayerUtil.gameMode == OnlineGameMode.COOP) {
			totalBingoCount = 0;
			animUtil.ShowRoundBoardAnim();

			audioUtil.PlaySoundEffect(SoundEffectType.WinRound);
		} else {
			GameObject displayBoard = null;
			if (player1WinCount > 2 || player2WinCount > 2) {
	    		player1RoundRecord = 0;
	    		player2RoundRecord = 0;
				// Game complete, show victory board
				if (gameMode == GameMode.VS) {
					displayBoard = vsGameEndGUI;
					animUtil.ShowPopUpBoardAnim(displayBoard, 1.0f);
				} else if (gameMode == GameMode.ONLINE_VS) {
					displayBoard = vsGameEndGUI;
					animUtil.ShowPopUpBoardAnim(displayBoard, 1.0f);
				}
				if (gameObject != null) {
					gameObject.HideMeWithDelay();
				}
			} else {
				totalBingoCount = 0;
				animUtil.ShowRoundBoardAnim();

				player1RoundRecord = 0;
				player2RoundRecord = 0;
			}
		}
	}

	public bool HasFinishedRound()
	{
		if (gameMode == GameMode.VS || gameMode == GameMode.ONLINE_VS) {
			if (player1RoundRecord > 2 || player2RoundRecord > 2) {
				return true;
			}
		}
		return (totalBingoCount >= bingoLimit);
	}

	/// <summary>
	/// Only the latest pair is held, so this must run before ChangeRound creates new markers.
	/// </summary>
	public void DestroyMarker()
	{
		Object.Destroy(markerLeft);
		Object.Destroy(markerRight);
	}

	// Exit to the Main menu screen
	public void BackToMainGUI()
	{
		// Skips hiding the current scene when that scene is the main GUI itself, then brings the
		// main GUI back at local y 0.
		audioUtil.PlayButtonClickedSound();
		if (animUtil.objPopUpBoard != null) {
			animUtil.HidePopUpBoardAnim();
		}
		if (objGameGUI != null) {
			if (!objGameGUI.name.Equals("MainGUI")) {
				animUtil.HideSceneAnim(objGameGUI);
			}
		}
		PauseGame();
		DestroyMarker();
		objMainGUI.transform.localPosition =
			new Vector3(objMainGUI.transform.localPosition.x, 0,
			objMainGUI.transform.localPosition.z);
		objMainGUI.SetActiveRecursively(true);
	}

	public void GoToShop(GameObject obj)
	{
		// Keeps the board in tmpBoard and the previous scene in tmpGUI, raises that scene to 680,
		// or 768 on iPad-ratio screens, and then makes the shop current.
		tmpBoard = obj;
		
		if (objGameGUI != null) {
			tmpGUI = objGameGUI;

			// Move the object far away
			float height = 680;
			if (isIPad) {
				height = 768;
			}
			tmpGUI.transform.position = new Vector3(tmpGUI.transform.position.x, height, tmpGUI.transform.position.z);
		}
		objGameGUI = objShopGUI;
		animUtil.ChangeSceneAnim(objShopGUI);

		if (obj != null) {
			tmpBoard.SetActiveRecursively(false);
		}
	}

	// Replay the game immdediately
	public void ReplayGame()
	{
		// Shuffles before InitGameDetect so round 0 draws from the new order, and destroys the old
		// markers before ChangeRound makes new ones.
		ShuffleImages();
		DestroyMarker();
		InitGameDetect();
		audioUtil.PlayInGameMusic();
		animUtil.HidePopUpBoardAnim();
	}

	public bool IsRunning() {
		if (status == GameStatus.STARTED) {
			return true;
		}
		return false;
	}
	
	public void PauseGame() {
		status = GameStatus.PAUSED;
	}
	
	public void StartGame() {
		status = GameStatus.STARTED;
	}

	public int GetCurrentRound() {
		return currentRound;
	}

	public int GetCurrentScore() {
		return currentScore;
	}

	public void SetCurrentScore(int score) {
		currentScore = score;
	}

	/// <summary>
	/// The list [3, 0, 7] gives 3,0,7; an empty or null list gives an empty string.
	/// </summary>
	public string GetOnlineImageListStr() {
		StringBuilder listStr = new StringBuilder(string.Empty);
		if (onlineImageList != null && onlineImageList.Count > 0) {
			listStr.Append(onlineImageList[0]);
			for (int i = 1; i < onlineImageList.Count; ++i) {
				listStr.Append("," + onlineImageList[i]);
			}
		}
		return listStr.ToString();
	}

	/// <summary>
	/// Reverses GetOnlineImageListStr: an empty string gives an empty list, and int.Parse throws on
	/// any piece that is not a number.
	/// </summary>
	public void SetOnlineImageList(string listStr) {
		onlineImageList = new List<int>();
		if (!listStr.Equals(string.Empty)) {
			string[] list = Regex.Split(listStr, ",");
			if (list != null) {
				foreach (string imageIdStr in list) {
					onlineImageList.Add(int.Parse(imageIdStr));
				}
			}
		}
	}

	public int GetNextRoundImageId() {
		if (currentRound < onlineImageList.Count) {
			return onlineImageList[currentRound];
		}
		return -1;
	}

	/// <summary>
	/// _roundId must be below the online list length.
	/// </summary>
	public void UseHostRoundData(int _roundId, int _imageId) {
		currentRound = _roundId;
		onlineImageList[currentRound] = _imageId;
	}
	
	public bool IsIWonTheRound() {
		if (player1RoundRecord > player2RoundRecord) {
			return true;
		}
		return false;
	}

	public bool IsPlayingOnline() {
		if (IsRunning() && multiplayerUtil.isOnlineMultiplayer) {
			return true;
		}
		return false;
	}
	
	public void SetBackgroundImage(SimpleSprite imgBackground) {
		imgBackground.height = 768;
	}
}
