/*
 * Base layer that instantiates its element prefabs as children, indexes them and opens or closes
 * them on request. Init does nothing while the last active scene type is Undefined. Otherwise it
 * creates every prefab, records the first instance of each concrete type, runs the VInit hook, and
 * then instantly opens the elements flagged to start opened. A null or "default" ID resolves
 * through the type dictionary; any other ID scans the list for a matching type and ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Source.UI
{
    public abstract class UILayer<T_Element> : MonoBehaviour
        where T_Element : IUIElement
    {
        public List<UIElementBase> Prefabs;

        protected Dictionary<Type, IUIElement> _elementsTypeLookup = new Dictionary<Type, IUIElement>();
        protected List<IUIElement> _elements = new List<IUIElement>();

        public void Init()
        {
            if (global::Get.Scenes.LastActiveSceneType == GameSceneType.Undefined)
            {
                return;
            }
            
            foreach (var prefab in Prefabs)
            {
                var element = Instantiate(prefab, transform);
                var type = element.GetType();
                _elements.Add(element);
                // Example: two prefabs of one type with IDs "default" and "alt" both go into
                // _elements, but only the first one is stored in the lookup.
                if (!_elementsTypeLookup.ContainsKey(type))
                {
                    _elementsTypeLookup.Add(type, element);
                }
            }

            // VInit runs after all elements exist, so overrides can subscribe to them, and before
            // the initial opens, so those opens reach the subscribers.
            VInit();
            
            foreach (var element in _elements)
            {
                if (element.OpenedInitially)
                {
                    element.Open(instantly: true);
                }
            }
        }

        public virtual void VInit()
        {
            
        }
        
        public virtual T Get<T>(string explicitId = null) where T : T_Element
        {
            IUIElement result;
            
            if (explicitId == null || explicitId == "default")
            {
                // Returns the first instance of the type even if its own ID is not "default"; a
                // type with no instance throws KeyNotFoundException.
                result = _elementsTypeLookup[typeof(T)];
            }
            else
            {
                // First throws InvalidOperationException when no element of type T has the ID; the
                // is test also matches subclasses of T.
                result = _elements.First(element => element is T && string.Equals(element.ExplicitID, explicitId));
            }

            return (T)result;
        }
        
        public virtual IUIElement Get(Type type, string explicitId = null)
        {
            IUIElement result;
            
            if (explicitId == null || explicitId == "default")
            {
                result = _elementsTypeLookup[type];
            }
            else
            {
                // Unlike the generic overload, this requires the exact runtime type, so subclasses
                // don't match.
                result = _elements.First(element => element.GetType() == type && string.Equals(element.ExplicitID, explicitId));
            }

            return result;
        }

        public virtual T Open<T>(string explicitId = null) where T : T_Element
        {
            var element = Get<T>(explicitId);
            element.Open();
            return element;
        }
        
        public virtual T Open<T, P>(string explicitId, P properties, bool instantly)
            where T : T_Element
            where P : IUIElementProperties
        {
            var element = Get<T>(explicitId);
            element.Open(properties, instantly);
            return element;
        }

        public T Open<T, P>(P properties, bool instantly)
            where T : T_Element
            where P : IUIElementProperties
        {
            return Open<T, P>(null, properties, instantly);
        }

        public IUIElement Open(Type type, string explicitId = null)
        {
            // Checking the lookup first turns an unknown type into null, which UICanvasController
            // uses to fall back to the panel layer.
            if (!_elementsTypeLookup.ContainsKey(type))
            {
                return null;
            }
            var element = Get(type, explicitId);
            element.Open();
            return element;
        }

        public virtual IUIElement Close<T>(string explicitId = null) where T : T_Element
        {
            var element = Get<T>(explicitId);
            if (element != null)
            {
                element.Close();
                return element;
            }
            Debug.LogWarning("UI Element == null");
            return null;
        }
        
        public IUIElement Close(Type type, string explicitId = null)
        {
            if (!_elementsTypeLookup.ContainsKey(type))
            {
                return null;
            }
            var element = Get(type, explicitId);
            element.Close();
            return element;
        }
        
        public void CloseAll(bool instantly = false, params IUIElement[] exceptions)
        {
            foreach (var element in _elements)
            {
                // Excepted elements are left as they are; every other element gets Close, which
                // returns at once for elements already closed or closing.
                if (exceptions.Length > 0 && exceptions.Contains(element)) continue; 
                element.Close(instantly);
            }
        }
    }
}
