/*
 * VS game screen. When shown, it hands its marker points, star images and end screen to GameUtil,
 * zeroes both win counts, starts game detection and music, shows banner ads after one second and
 * caches an interstitial three seconds after that. A wrong click plays a sound and shows a cross
 * at the pointer, and further wrong clicks are ignored for one second.
 */
using UnityEngine;
using System.Collections;

public class OnlineVSGameGUI : OnlineGameBase
{	
	public Camera mainCam;
	public GameObject markerPointLeft;
	public GameObject markerPointRight;
	public GameObject endGameGUI;
	public static bool player;
	/// <summary>
	/// Static, so the wrong-click lock is shared by every instance of this screen.
	/// </summary>
	public static bool playerWrongClick = false;
	public GameObject imgWrong;
	public SimpleSprite[] imgStar;
	
	private void OnEnable()
	{
		gameUtil.pointLeft = markerPointLeft;
		gameUtil.pointRight = markerPointRight;
		gameUtil.imgStarArr = imgStar;
		StartCoroutine( ResetPlayerStatus() );

		// onlinevs related
		gameUtil.player1WinCount = 0;
		gameUtil.player2WinCount = 0;
		
		gameUtil.InitGameDetect();
		
		gameUtil.vsGameEndGUI = endGameGUI;
		
		imgWrong.SetActiveRecursively(false);
		audioUtil.PlayInGameMusic();
		StartCoroutine( InitThingsWithDelay() );
	}
	
	IEnumerator InitThingsWithDelay()
	{
		yield return new WaitForSeconds( 1.0f );
		
		recordUtil.DisplayBannerAds();
		
		yield return new WaitForSeconds( 3.0f );
		
		recordUtil.CacheInterstitial();
	}
		
	private void PlayerWrongClick()
	{
		if( !playerWrongClick && gameUtil.IsRunning() ) {
			audioUtil.PlaySoundEffect( SoundEffectType.WrongMark );
			
			// With fewer than two touches the mouse position places the cross; with two or more,
			// the first touch does.
			if( Input.touchCount < 2 ) {
				animUtil.ShowItemAnim( imgWrong, mainCam.ScreenToWorldPoint( Input.mousePosition) );
			} else {
				animUtil.ShowItemAnim( imgWrong, mainCam.ScreenToWorldPoint( Input.GetTouch(0).position) );
			}
			playerWrongClick = true;
			StartCoroutine( ResetPlayerStatus() );
		}
	}
	
	private IEnumerator ResetPlayerStatus()
	{
		yield return new WaitForSeconds( 1.0f );
		imgWrong.SetActiveRecursively(false);
		playerWrongClick = false;
	}
}
