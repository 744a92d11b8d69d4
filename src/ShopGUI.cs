/*
 * Shop screen for buying tip and clock packs or unlimited online play through Android in-app
 * billing. Which of the continue and home buttons show depends on the game mode. Banner ads are
 * hidden while the shop is open and shown again when play resumes. A purchase or restore starts
 * only when the static isBillingSupported flag is true; otherwise a failure message is shown.
 * Awake sets that flag to false.
 */
using UnityEngine;

public class ShopGUI : GUIObject {
	private const string AndroidPublicKey = "YOUR_ANDROID_BILLING_PUBLIC_KEY";
	public const string Product_UnlimitedOnline = "battlefindthedifference.unlimited_online";
	public const string Product_TipsPack1 = "battlefindthedifference.tips_pack_1";
	public const string Product_TipsPack2 = "battlefindthedifference.tips_pack_2";
	public const string Product_TipsPack3 = "battlefindthedifference.tips_pack_3";
	public const string Product_ClockPack1 = "battlefindthedifference.clock_pack_1";
	
	public GameObject btnContinue;
	public GameObject btnHome;
	public GameObject ItemGUI;
	public GameObject localCoopGameGUI;
	public GameObject localVSGameGUI;
	
	public MessageGUI messageGUI;	
	
	public SimpleSprite imgBackground;
	public GameObject imgTitle;
	
	public SpriteText txtRemoveAds1;
	public SpriteText txtRemoveAds2;
	public SpriteText txtRemoveAds3;
	
	private GameUtil gameUtil;
	private RecordUtil recordUtil;
	private AnimUtil animUtil;
	
	public static bool isBillingSupported;
	
	protected override void Awake () {
		base.Awake();
		
		gameUtil = GameUtil.GetInstance();
		recordUtil = RecordUtil.GetInstance();
		animUtil = AnimUtil.GetInstance();
		isBillingSupported = false;
		if (gameUtil.isIPad) {
			gameUtil.SetBackgroundImage(imgBackground);
		}
	}
	
	protected override void Start () {
		base.Start();
		
		// Only the second remove-ads label stays visible, set to character size 65.
		txtRemoveAds1.Hide(true);
		txtRemoveAds3.Hide(true);
		txtRemoveAds2.SetCharacterSize(65f);
		
		IABAndroid.init(AndroidPublicKey);
	}

	protected override void OnEnable () {
		base.OnEnable();
		
		// Classic and VS show both buttons, with continue at x = 239.2. Online co-op shows only
		// continue, at x = 380. Any other mode shows only home.
		if (gameUtil.gameMode == GameMode.Classic || gameUtil.gameMode == GameMode.VS) {
			btnContinue.transform.localPosition = new Vector3(239.2159f, btnContinue.transform.localPosition.y, btnContinue.transform.localPosition.z);
			btnContinue.SetActiveRecursively(true);
			btnHome.SetActiveRecursively(true);
			
		} else if (gameUtil.gameMode == GameMode.ONLINE_COOP) {
			btnContinue.transform.localPosition = new Vector3(380, btnContinue.transform.localPosition.y, btnContinue.transform.localPosition.z);
			btnContinue.SetActiveRecursively(true);
			btnHome.SetActiveRecursively(false);
			
		} else {
			btnContinue.SetActiveRecursively(false);
			btnHome.SetActiveRecursively(true);
		}
		
		recordUtil.HideBannerAds();
	}

	void ClickBackToMainGUI () {
		if (CanClickButton()) {
			gameUtil.BackToMainGUI();
			// Along with returning to the main screen, any local co-op or VS game screen that is
			// still active is turned off.
			if (localCoopGameGUI.active) {
				localCoopGameGUI.SetActiveRecursively(false);
			}
			if (localVSGameGUI.active) {
				localVSGameGUI.SetActiveRecursively(false);
			}
		}
	}

	/// <summary>
	/// Does nothing unless gameUtil.tmpGUI is set. It restores tmpGUI as the game screen at y = 0.
	/// Outside online co-op, it reopens the saved tmpBoard if there is one and otherwise restarts
	/// the game. Online co-op leaves the game state alone. The shop then slides out.
	/// </summary>
	private void ContinueGame () {
		if (!animUtil.IsPlayingAnimation && CanClickButton()) {
			audioUtil.PlayButtonClickedSound();
			if (gameUtil.tmpGUI != null) {
				gameUtil.objGameGUI = gameUtil.tmpGUI;
				gameUtil.tmpGUI.transform.position = new Vector3(gameUtil.tmpGUI.transform.position.x, 0,
							gameUtil.tmpGUI.transform.position.z);
				
				if (gameUtil.gameMode != GameMode.ONLINE_COOP) {
					if (gameUtil.tmpBoard) {
						animUtil.ShowPopUpBoardAnim(gameUtil.tmpBoard);
					} else {
						gameUtil.StartGame();
					}
				}
				
				AnimUtil.GetInstance().HideSceneAnim(gameObject);
				recordUtil.DisplayBannerAds();
			}
		}
	}
	
	void Buy30Tips () {
		if (CanClickButton()) {
			audioUtil.PlayButtonClickedSound();
			BuyNow(Product_TipsPack1);
		}
	}
	
	void Buy100Tips () {
		if (CanClickButton()) {
			audioUtil.PlayButtonClickedSound();
			BuyNow(Product_TipsPack2);
		}
	}
	
	void Buy300Tips () {
		if (CanClickButton()) {
			audioUtil.PlayButtonClickedSound();
			BuyNow(Product_TipsPack3);
		}
	}
	
	void Buy30Clocks () {
		if (CanClickButton()) {
			audioUtil.PlayButtonClickedSound();
			BuyNow(Product_ClockPack1);
		}
	}
	
	private void BuyUnlimitedOnine () {
		if (CanClickButton()) {
			audioUtil.PlayButtonClickedSound();
			BuyNow(Product_UnlimitedOnline);
		}
	}
	
	/// <summary>
	/// countPlayedTimes is cleared before the purchase call.
	/// </summary>
	private void BuyNow (string productId) {
		if (isBillingSupported) {
			gameUtil.countPlayedTimes = false;
			IABAndroid.purchaseProduct(productId);
		} else {
			ShowPurchaseNotSupported();
		}
	}
	
	void RestoreTransaction () {
		if (CanClickButton()) {
			if (isBillingSupported) {
				gameUtil.countPlayedTimes = false;
				IABAndroid.restoreTransactions();
			} else {
				ShowPurchaseNotSupported();
			}
		}
	}
	
	/// <summary>
	/// The message board pops up first, and then its text is set to the shop_purchase_fail entry.
	/// </summary>
	private void ShowPurchaseNotSupported () {
		animUtil.ShowPopUpBoardAnim(messageGUI.gameObject, 0f);
		messageGUI.SetMessageName("shop_purchase_fail");
	}
	
	protected override void UpdatedImages() {
		imgTitle.renderer.material.mainTexture = (Texture)Language.GetAsset("imgShopTitle");
	}
}
