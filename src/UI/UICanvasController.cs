/*
 * Entry point for opening and closing UI elements in two layers, panels and dialogues, which are
 * initialized in Awake. Typed methods go straight to the matching layer. Methods that take a Type
 * try the dialogue layer first and fall back to the panel layer when the dialogue layer has no
 * element of that type. Overloads without an ID use "default", which the layers resolve through
 * their type lookup.
 */
using System;
using Assets.Source.UI.Elements;
using Assets.Source.UI.Layers;
using UnityEngine;

namespace Assets.Source.UI
{
    public class UICanvasController : MonoBehaviour
    {
        public UIPanelLayer PanelLayer;
        public UIDialogueLayer DialogueLayer;

        private Canvas _canvas;

        private void Awake()
        {
            // The layers instantiate their element prefabs here, so elements exist before other
            // code asks this controller to open one.
            PanelLayer.Init();
            DialogueLayer.Init();
            _canvas = GetComponent<Canvas>();
        }

        #region Open

        public T OpenPanel<T>(string explicitId, IUIElementProperties properties = null, bool instantly = false) where T : IUIPanel
        {
            return PanelLayer.Open<T, IUIElementProperties>(explicitId, properties, instantly);
        }

        public T OpenPanel<T>(IUIElementProperties properties = null, bool instantly = false) where T : IUIPanel
        {
            return OpenPanel<T>("default", properties, instantly);
        }

        public T OpenDialogue<T>(string explicitId, IUIElementProperties properties = null, bool instantly = false) where T : IUIDialogue
        {
            return DialogueLayer.Open<T, IUIElementProperties>(explicitId, properties, instantly);
        }

        public T OpenDialogue<T>(IUIElementProperties properties = null, bool instantly = false) where T : IUIDialogue
        {
            return OpenDialogue<T>("default", properties, instantly);
        }

        public T Open<T>(string explicitId, IUIElementProperties properties = null, bool instantly = false) where T : IUIElement
        {
            var type = typeof(T);
            // A layer's Open(Type, id) returns null for a type it doesn't hold, which lets ?? fall
            // through to the panel layer.
            var result = DialogueLayer.Open(type, explicitId) ?? PanelLayer.Open(type, explicitId);
            // A miss in both layers gives default(T), which is null for reference types.
            return result == null ? default(T) : (T)result;
        }

        public IUIElement Open(Type type, string explicitId)
        {
            return DialogueLayer.Open(type, explicitId) ?? PanelLayer.Open(type, explicitId);
        }

        public IUIElement Open(Type type)
        {
            return Open(type, "default");
        }

        #endregion

        #region Close

        public IUIElement TryClose(Type type, string explicitId)
        {
            return DialogueLayer.Close(type, explicitId) ?? PanelLayer.Close(type, explicitId);
        }

        public IUIElement TryClose(Type type)
        {
            return TryClose(type, "default");
        }

        /// <summary>
        /// A null ID is treated like "default" by the layers, so this resolves through their type
        /// lookup.
        /// </summary>
        public IUIElement Close<T>(string explicitId = null) where T : IUIElement
        {
            var type = typeof(T);
            return DialogueLayer.Close(type, explicitId) ?? PanelLayer.Close(type, explicitId);
        }

        #endregion
    }
}
