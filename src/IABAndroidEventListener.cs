/*
 * Connects Android in-app billing events to the game. It subscribes to the billing manager's
 * events while enabled and applies purchased goods through the record store. It then shows success
 * or failure popups on the message board. Item packs raise the saved tips or clock counts and
 * refresh the game screen's counters when that screen is active. The GUI references are expected
 * to be assigned in the inspector.
 */
using UnityEngine;

public class IABAndroidEventListener : MonoBehaviour {
	
	public MessageGUI messageGUI = null;
	public GameGUI classicGameGUI = null;
	
	// animation instance
	private AnimUtil animUtil = null;
	
	// record util
	private RecordUtil recordUtil = null;
	
	void Awake() {
		animUtil = AnimUtil.GetInstance();
		recordUtil = RecordUtil.GetInstance();
	}
	
	void OnEnable()
	{
		// Each subscription here is paired with an unsubscribe in OnDisable, so a disabled or
		// destroyed listener stops receiving events; keep the two lists matched.
		IABAndroidManager.billingSupportedEvent += billingSupportedEvent;
		IABAndroidManager.purchaseSignatureVerifiedEvent += purchaseSignatureVerifiedEvent;
		IABAndroidManager.purchaseSucceededEvent += purchaseSucceededEvent;
		IABAndroidManager.purchaseCancelledEvent += purchaseCancelledEvent;
		IABAndroidManager.purchaseRefundedEvent += purchaseRefundedEvent;
		IABAndroidManager.purchaseFailedEvent += purchaseFailedEvent;
		IABAndroidManager.transactionsRestoredEvent += transactionsRestoredEvent;
		IABAndroidManager.transactionRestoreFailedEvent += transactionRestoreFailedEvent;
	}
	
	void OnDisable()
	{
		IABAndroidManager.billingSupportedEvent -= billingSupportedEvent;
		IABAndroidManager.purchaseSignatureVerifiedEvent -= purchaseSignatureVerifiedEvent;
		IABAndroidManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		IABAndroidManager.purchaseCancelledEvent -= purchaseCancelledEvent;
		IABAndroidManager.purchaseRefundedEvent -= purchaseRefundedEvent;
		IABAndroidManager.purchaseFailedEvent -= purchaseFailedEvent;
		IABAndroidManager.transactionsRestoredEvent -= transactionsRestoredEvent;
		IABAndroidManager.transactionRestoreFailedEvent -= transactionRestoreFailedEvent;
	}
	
	// IAB
	void billingSupportedEvent(bool isSupported){
		// The result goes into a static field so the shop can read it without a reference to this
		// listener.
		ShopGUI.isBillingSupported = isSupported;
	}
	
	void purchaseSignatureVerifiedEvent(string signedData, string signature){
	}
	
	void purchaseSucceededEvent(string productId){
		
		// An unknown product ID grants nothing but still reaches the success popup below.
		switch(productId){
				
			// Unlimited online and no ads
			case "battlefindthedifference.unlimited_online" :
				recordUtil.PurchasedUnlimitedOnlineAndNoAds();
				break;
				
			// add 30 tips item
			case "battlefindthedifference.tips_pack_1" :
				recordUtil.TipsItemCount += 30;
				UpdateItemCountDisplay();
				break;
				
			// add 100 tips item
			case "battlefindthedifference.tips_pack_2" :
				// For example, a tips count of 5 becomes 105 after this pack.
				recordUtil.TipsItemCount += 100;
				UpdateItemCountDisplay();
				break;
				
			// add 300 tips item
			case "battlefindthedifference.tips_pack_3" :
				recordUtil.TipsItemCount += 300;
				UpdateItemCountDisplay();
				break;
				
			// add 30 clock item
			case "battlefindthedifference.clock_pack_1" :
				recordUtil.ClockItemCount += 30;
				UpdateItemCountDisplay();
				break;
				
			default :
				break;
		}
		
		if(animUtil != null && messageGUI != null){
			animUtil.ShowPopUpBoardAnim(messageGUI.gameObject, 0f);
			messageGUI.SetMessageName("shop_purchase_succeed");
		}
		
	}
	
	void purchaseCancelledEvent(string productId){
		
		if(animUtil != null && messageGUI != null){
			animUtil.ShowPopUpBoardAnim(messageGUI.gameObject, 0f);
			// A cancellation shows the same failure message as an outright failure.
			messageGUI.SetMessageName("shop_purchase_fail");
		}
	}
	
	void purchaseRefundedEvent(string productId){
		
		// Refunds are only logged; no granted items are taken back.
		Debug.Log ("purchaseRefundedEvent: " + productId);
	}
	
	void purchaseFailedEvent(string productId){
		
		if(animUtil != null && messageGUI != null){
			animUtil.ShowPopUpBoardAnim(messageGUI.gameObject, 0f);
			messageGUI.SetMessageName("shop_purchase_fail");
		}
	}
	
	void transactionsRestoredEvent(){
		
		// Show message
		animUtil.ShowPopUpBoardAnim(messageGUI.gameObject, 0f);		
		messageGUI.SetMessageName("shop_restore_succeed");
	}
	
	void transactionRestoreFailedEvent(string error){
		
		if(animUtil != null && messageGUI != null){
			animUtil.ShowPopUpBoardAnim(messageGUI.gameObject, 0f);
			messageGUI.SetMessageName("shop_restore_fail");
		}
	}
	
	//==============================================================
	// Private methods
	//==============================================================
	
	private void UpdateItemCountDisplay(){
		
		// Update count
		if(classicGameGUI.gameObject.active){
			// This line runs only while the game screen's object is active; the saved count has
			// already been raised either way.
			classicGameGUI.UpdateItemCount();
		}
	}
}
