/*
 * Properties type with no data, for elements that need none.
 */
using System;

namespace Assets.Source.UI
{
    [Serializable]
    public class UIEmptyProperties : IUIElementProperties
    {
        
    }
}
