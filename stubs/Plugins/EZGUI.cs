// Stand-in for the EZ GUI sprite kit: sprites, buttons, radio and toggle buttons and sprite texts,
// keeping the state the game sets (colour, size, shown or hidden, state, text).
using UnityEngine;

public class SpriteRoot : MonoBehaviour
{
	public Color color = new Color(1, 1, 1, 1);
	public float width;
	public float height;
	public bool IsHidden { get; private set; }

	public Color Color {
		get { return color; }
		set { color = value; }
	}

	public void Hide(bool hide) { IsHidden = hide; }

	public void SetSize(float width, float height)
	{
		this.width = width;
		this.height = height;
	}
}

public class SimpleSprite : SpriteRoot {}

public class AutoSpriteControlBase : SpriteRoot
{
	public int State { get; private set; }

	public void SetState(int state) { State = state; }
}

public class UIButton : AutoSpriteControlBase {}

public class UIStateToggleBtn : AutoSpriteControlBase
{
	public void SetToggleState(int state) { SetState(state); }
}

public class UIRadioBtn : AutoSpriteControlBase
{
	private bool value;

	/// <summary>Setting it true clears the radio buttons under the same parent.</summary>
	public bool Value {
		get { return value; }
		set {
			if (value && transform.parent != null) {
				foreach (UIRadioBtn other in transform.parent.gameObject.GetComponentsInChildren<UIRadioBtn>()) other.value = false;
			}
			this.value = value;
		}
	}
}

public class SpriteText : MonoBehaviour
{
	public string Text = string.Empty;
	public string TextName = string.Empty;
	public float characterSize;
	public bool IsHidden { get; private set; }

	/// <summary>Reads the text again from the string table when it is named.</summary>
	public void LanguageChanged()
	{
		if (!string.IsNullOrEmpty(TextName)) Text = Language.Get(TextName);
	}

	public void Hide(bool hide) { IsHidden = hide; }

	public void SetCharacterSize(float size) { characterSize = size; }
}
