/*
 * Runs the end-of-game board. On enable it resets the shown score, picks the title art from the
 * round reached, and starts a repeating tick that counts the shown score up. Update watches that
 * count. Once the count passes the real score, Update stops the tick, shows the exact score, and
 * checks and stores a new best. The buttons go through the base class click throttle.
 */
using UnityEngine;
using System.Collections;

public class EndBoardGUI: GUIObject {	
	public GameObject imgWin;
	public GameObject imgTimeUp;
	public SpriteText txtScore;
	public SpriteText txtBestScore;
	public GameObject imgAnimBest;
	
	public SimpleSprite imgBackground;
	
	public UIStateToggleBtn btnAudio;

	private int tempScore;
	private int scoreAddInterval = 10;
	
	private bool animChecker;
	
	private GameUtil gameUtil;
	private RecordUtil recordUtil;
	
	protected override void Awake(){
		base.Awake();
		
		gameUtil = GameUtil.GetInstance();
		recordUtil = RecordUtil.GetInstance();
		if (gameUtil.isIPad){
			gameUtil.SetBackgroundImage(imgBackground);
		}
	}		
	
	protected override void OnEnable(){
		base.OnEnable();
		txtScore.Text = "0";
		
		// The step is a 300th of the score, but at least 10. A score of 6000 counts up by 20, and
		// a score of 1000 by 10.
		scoreAddInterval = gameUtil.GetCurrentScore() / 300;
		if (scoreAddInterval < 10){
			scoreAddInterval = 10;
		}
		
		imgAnimBest.SetActiveRecursively(false);
		
		// The first tick comes after 3.5 seconds. For large scores, the integer step makes the
		// count take about 300 ticks.
		InvokeRepeating ("ScoreAnim", 3.5F, 0.001F);
		txtBestScore.Text = recordUtil.GetBestScore(0).ToString();
		tempScore = 0;
        animChecker = false;
		
		// Reaching fewer rounds than ImageCanPlayCount shows the time-up title. Otherwise the win
		// title shows.
		if (gameUtil.GetCurrentRound() < recordUtil.ImageCanPlayCount){
			imgWin.SetActiveRecursively(false);
			imgTimeUp.SetActiveRecursively(true);
		}
		else{
			imgWin.SetActiveRecursively(true);
			imgTimeUp.SetActiveRecursively(false);
		}
		
		recordUtil.AddPlayedTimes();
		
		if (audioUtil.GetAudioState()) {
			btnAudio.SetState(0);
		}		
		else {
			btnAudio.SetState(1);
		}
	}
	
	protected override void UpdatedImages(){
		imgWin.renderer.material.mainTexture = (Texture)Language.GetAsset("Online_ImgWinTxt");
		imgTimeUp.renderer.material.mainTexture = (Texture)Language.GetAsset("imgEndTitle");
		imgAnimBest.renderer.material.mainTexture = (Texture)Language.GetAsset("imgEndBestScore");
	}
	
	void Update () {
		// animChecker makes this block run once per enable. It fires on the first frame the
		// counter is past the score, so a score of 0 finishes after the first tick.
		if (!animChecker && tempScore > gameUtil.GetCurrentScore()){
			
			animChecker = true;
			
            CancelInvoke ("ScoreAnim");
			int currentScore = gameUtil.GetCurrentScore();
			txtScore.Text = currentScore.ToString();
			
			// This uses the same round test as OnEnable, so the game-over sound plays only with
			// the time-up title.
			if (gameUtil.GetCurrentRound() < recordUtil.ImageCanPlayCount){
				StartCoroutine(PlayGameOverMusicWithDelay());
			}
			
			//best score
			if (currentScore > recordUtil.GetBestScore(2)){//if better than offline score
				if (currentScore > recordUtil.GetBestScore(0)){//if better than serverstored score
					imgAnimBest.SetActiveRecursively(true);
					AnimUtil animUtil = AnimUtil.GetInstance();
					animUtil.ShowItemAnim(imgAnimBest.gameObject, imgAnimBest.gameObject.transform.position);
					Invoke ("ShowBestScore", 0.5F);
					SubmitBestScoreToLeaderBoard(currentScore);
				}
				
				// The score is stored whenever it beats the first record, even when the best-score
				// animation is skipped.
				recordUtil.SetBestScore(gameUtil.GetCurrentScore());
			}
		}
	}
	
	private IEnumerator PlayGameOverMusicWithDelay(){
		yield return new WaitForSeconds(0.5f);
		
		audioUtil.PlaySoundEffect(SoundEffectType.GameOver);
	}
	
	private void SubmitBestScoreToLeaderBoard(int score){
	}
	
	private void ClickBackToMainGUI(){
		if (CanClickButton()){
			gameUtil.BackToMainGUI();
			recordUtil.DisplayInterstitial();
		}
	}
		
	private void ClickReplayGame(){
		if (CanClickButton()){
			audioUtil.PlayButtonClickedSound();
			
			recordUtil.DisplayInterstitial();
			gameUtil.ReplayGame();
		}
	}
	
	private void AudioOnOff(){
		if (CanClickButton()){
			audioUtil.ClickBtnAudio();
	
			if (audioUtil.GetAudioState()) {
				btnAudio.SetState(0);
			}		
			else {
				btnAudio.SetState(1);
			}
		}
	}
	
	private void ScoreAnim(){
		tempScore += scoreAddInterval;
		
		txtScore.Text = tempScore.ToString();
	}
	private void ShowBestScore(){
		txtBestScore.Text = gameUtil.GetCurrentScore().ToString();
	}
}
