/*
 * A UI element with empty properties, marked as a dialogue.
 */
using Assets.Source.UI;
using Assets.Source.UI.Elements;

namespace Assets.Source.Content.UI.Dialogues
{
	public class UIBaseDialogue : UIElement<UIEmptyProperties>, 
		IUIDialogue
	{
	}
}
