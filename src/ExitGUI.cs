using UnityEngine;

public class ExitGUI : MonoBehaviour {
	
	private AnimUtil animUtil;
	private GameUtil gameUtil;
	
	/// <summary>
	/// Awake runs before OnEnable, so gameUtil is set before it is read.
	/// </summary>
	private void Awake(){
		this.animUtil = AnimUtil.GetInstance ();
		this.gameUtil = GameUtil.GetInstance ();
	}
	
	/// <summary>
	/// Each enable pauses play that is STARTED; CancelExit restarts only in Classic or VS, so
	/// other modes stay paused.
	/// </summary>
	private void OnEnable(){
		if (this.gameUtil.status == GameStatus.STARTED) {
			this.gameUtil.PauseGame ();
		}
	}
	
	public void ExitNow(){
		Application.Quit ();
	}
	
	public void CancelExit(){
		if (this.gameUtil.gameMode == GameMode.Classic
		    || this.gameUtil.gameMode == GameMode.VS) {
			this.gameUtil.StartGame ();
		}
		this.animUtil.HidePopUpBoardAnim ();
	}
}
