using UnityEngine;

/// <summary>
/// Holds references to the online screens.
/// </summary>
public class GameCenterController : MonoBehaviour
{
	public OnlineWaitingGUI onlineWaitingGUI;
	public GameObject onlineTypeSelectionGUI;
	public OnlineReadyGUI onlineReadyGUI;
	public OnlineDisconnectGUI onlineDisconnectGUI;
}
