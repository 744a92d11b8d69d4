/*
 * Shows the three best local scores each time the screen is enabled. The world-rank radio button
 * is hidden in Awake, and the local list is moved to a fixed y position.
 */
using UnityEngine;

public class RankGUI : GUIObject {
	public SpriteText txtScore1;
	public SpriteText txtScore2;	
	public SpriteText txtScore3;
	public GameObject localRankGUI;
	public UIRadioBtn radWorld;
	
	public GameObject imgTitle;
	public SimpleSprite imgBackground;
	
	public MessageGUI messageGUI;
	
	private GameUtil gameUtil;
	private RecordUtil recordUtil;
	
	protected override void Awake () {
		base.Awake();
		
		gameUtil = GameUtil.GetInstance();
		recordUtil = RecordUtil.GetInstance();
		if (gameUtil.isIPad) {
			gameUtil.SetBackgroundImage(imgBackground);
		}
		
		radWorld.Hide(true);
		localRankGUI.transform.localPosition = new Vector3(localRankGUI.transform.localPosition.x, -35.51099f,
			localRankGUI.transform.localPosition.z);
	}
	
	protected override void OnEnable () {
		base.OnEnable();
		ClickLocalRank();
	}

	void ClickBackToMainGUI () {
		gameUtil.BackToMainGUI();
	}
	
	void ClickWorldRank () {
		radWorld.SetState(1);
	}
	
	/// <summary>
	/// Slots 0 to 2 of RecordUtil's best scores fill the three score lines.
	/// </summary>
	void ClickLocalRank () {
		radWorld.SetState(1);
		txtScore1.Text = recordUtil.GetBestScore(0).ToString();
		txtScore2.Text = recordUtil.GetBestScore(1).ToString();
		txtScore3.Text = recordUtil.GetBestScore(2).ToString();
	}
	
	protected override void UpdatedImages() {
		imgTitle.renderer.material.mainTexture = (Texture)Language.GetAsset("imgRankTitle");
	}
}
