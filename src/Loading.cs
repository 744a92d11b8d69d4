/*
 * Shows a localized loading message, then loads the "Main" scene as soon as the object starts.
 */
using UnityEngine;

public class Loading : MonoBehaviour
{
	public SpriteText txtMessage;

	// Use this for initialization
	protected void Start ()
	{
		txtMessage.Text = Language.Get("loading_msg_1");
		Application.LoadLevel( "Main" );
	}
}
