using System.Collections;
using UnityEngine;

/// <summary>
/// Screen changes, popups, the round board and effects. Timed steps run as coroutines on the
/// MainController object.
/// </summary>
public class AnimUtil
{
	private const float slideTime = 0.5f;
	private const float roundBoardTime = 2.0f;
	/// <summary>
	/// The round board stays active and is parked this high, out of view, while it is hidden.
	/// </summary>
	private const float parkedHeight = 2000;
	private static AnimUtil instance;

	public GameObject objPopUpBoard;

	private MonoBehaviour runner;
	private GameObject roundBoard;
	private SpriteText roundNum;
	private GameObject roundBoardWin;
	private GameObject roundBoardLose;
	private GameObject fadeBoard;
	private ParticleSystem correctEffect1;
	private ParticleSystem correctEffect2;
	private bool isPlayingAnimation;

	private AnimUtil()
	{
	}

	public static AnimUtil GetInstance()
	{
		if (instance == null) {
			instance = new AnimUtil();
			instance.Init();
		}
		return instance;
	}

	private void Init()
	{
		runner = GameObject.Find("MainController").GetComponent<MainController>();
	}

	public void InitGameObjectReferences(GameObject _roundBoard, SpriteText _roundNum, GameObject _roundBoardWin,
		GameObject _roundBoardLose, GameObject _fadeBoard, ParticleSystem _correctEffect1, ParticleSystem _correctEffect2)
	{
		roundBoard = _roundBoard;
		roundNum = _roundNum;
		roundBoardWin = _roundBoardWin;
		roundBoardLose = _roundBoardLose;
		fadeBoard = _fadeBoard;
		correctEffect1 = _correctEffect1;
		correctEffect2 = _correctEffect2;
		MoveTo(roundBoard, parkedHeight);
	}

	public bool IsPlayingAnimation {
		get { return isPlayingAnimation; }
		set { isPlayingAnimation = value; }
	}

	public void ShowPopUpBoardAnim(GameObject board)
	{
		ShowPopUpBoardAnim(board, 0);
	}

	public void ShowPopUpBoardAnim(GameObject board, float delay)
	{
		runner.StartCoroutine(ShowPopUpBoard(board, delay));
	}

	private IEnumerator ShowPopUpBoard(GameObject board, float delay)
	{
		if (delay > 0) {
			yield return new WaitForSeconds(delay);
		}
		fadeBoard.SetActiveRecursively(true);
		board.SetActiveRecursively(true);
		objPopUpBoard = board;
	}

	public void HidePopUpBoardAnim()
	{
		if (objPopUpBoard != null) {
			objPopUpBoard.SetActiveRecursively(false);
		}
		fadeBoard.SetActiveRecursively(false);
		objPopUpBoard = null;
	}

	/// <summary>
	/// The screen comes into view; callers hide the screen they leave themselves.
	/// </summary>
	public void ChangeSceneAnim(GameObject screen)
	{
		MoveTo(screen, 0);
		screen.SetActiveRecursively(true);
		runner.StartCoroutine(PlayAnimation(slideTime));
	}

	public void HideSceneAnim(GameObject screen)
	{
		screen.SetActiveRecursively(false);
	}

	private IEnumerator PlayAnimation(float time)
	{
		isPlayingAnimation = true;
		yield return new WaitForSeconds(time);
		isPlayingAnimation = false;
	}

	/// <summary>
	/// Shows the next round's number, and in online VS the result of the round before; the round's
	/// pictures load and play starts when the board hides.
	/// </summary>
	public void ShowRoundBoardAnim()
	{
		GameUtil gameUtil = GameUtil.GetInstance();
		bool showResult = gameUtil.gameMode == GameMode.ONLINE_VS && gameUtil.GetCurrentRound() > 0;
		bool iWon = gameUtil.IsIWonTheRound();
		roundNum.Text = (gameUtil.GetCurrentRound() + 1).ToString();
		roundBoardWin.SetActiveRecursively(showResult && iWon);
		roundBoardLose.SetActiveRecursively(showResult && !iWon);
		MoveTo(roundBoard, 0);
		runner.StartCoroutine(ShowRoundBoard());
	}

	private IEnumerator ShowRoundBoard()
	{
		isPlayingAnimation = true;
		yield return new WaitForSeconds(roundBoardTime);

		GameUtil gameUtil = GameUtil.GetInstance();
		gameUtil.DestroyMarker();
		gameUtil.ChangeRound();
		MoveTo(roundBoard, parkedHeight);
		isPlayingAnimation = false;
		gameUtil.StartGame();
	}

	public void ShowItemAnim(GameObject obj, Vector3 position)
	{
		obj.SetActiveRecursively(true);
		obj.transform.localPosition = position;
	}

	/// <summary>
	/// The sprite's alpha goes to 1 and back to 0 over a second.
	/// </summary>
	public void ShowFadeInAnim(SpriteRoot sprite, Vector3 position)
	{
		sprite.transform.position = position;
		runner.StartCoroutine(FadeInOut(sprite));
	}

	private IEnumerator FadeInOut(SpriteRoot sprite)
	{
		for (float t = 0; t < 1; t += Time.deltaTime) {
			SetAlpha(sprite, t < 0.5f ? t * 2 : 2 - t * 2);
			yield return null;
		}
		SetAlpha(sprite, 0);
	}

	private void SetAlpha(SpriteRoot sprite, float alpha)
	{
		sprite.color = new Color(sprite.Color.r, sprite.Color.g, sprite.Color.b, alpha);
	}

	public void ShowCorrectEffect(Vector3 position1, Vector3 position2)
	{
		correctEffect1.transform.position = position1;
		correctEffect1.Play();
		correctEffect2.transform.position = position2;
		correctEffect2.Play();
	}

	private void MoveTo(GameObject obj, float y)
	{
		obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, y, obj.transform.localPosition.z);
	}
}
