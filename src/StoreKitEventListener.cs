/*
 * Holds inspector-assigned references to the message, classic game and online co-op GUIs; it has
 * no behaviour.
 */
using UnityEngine;

public class StoreKitEventListener : MonoBehaviour {
	
	public MessageGUI messageGUI = null;
	public GameGUI classicGameGUI = null;
	public OnlineCoopGUI onlineCoopGUI = null;
}
