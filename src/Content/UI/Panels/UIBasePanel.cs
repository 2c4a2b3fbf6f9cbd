/*
 * Panel element with no properties, usable wherever an IUIPanel is expected.
 */
using Assets.Source.UI;
using Assets.Source.UI.Elements;

namespace Assets.Source.Content.UI.Panels
{
    public class UIBasePanel : UIElement<UIEmptyProperties>, IUIPanel { }
}
