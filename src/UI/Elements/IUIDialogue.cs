/*
 * Member-less markers over IUIElement for dialogues and panels.
 */
namespace Assets.Source.UI.Elements
{
    public interface IUIDialogue : IUIElement
    {
    }

    public interface IUIPanel : IUIElement
    {
    }
}
