/*
 * Panel layer that adds no behavior to the generic UI layer.
 */
using Assets.Source.UI.Elements;

namespace Assets.Source.UI.Layers
{
    public class UIPanelLayer : UILayer<IUIPanel>
    {

    }
}
