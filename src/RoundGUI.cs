/*
 * An empty GUIObject subclass that adds no members.
 */
using UnityEngine;

public class RoundGUI : GUIObject
{     
    
}
