/*
 * Dialogue layer that keeps a stack of open dialogues and one shared blocker image behind the
 * topmost dialogue. Opening a dialogue pushes it, fades the blocker in and moves the blocker, the
 * dialogue's connected elements and the dialogue to the end of their sibling order. Closing a
 * dialogue pops it, then either fades the blocker out or brings the new top dialogue forward. A
 * click on the blocker closes the top dialogue unless that dialogue prevents auto-close.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Source.Content.UI.Components;
using Assets.Source.Misc;
using Assets.Source.UI.Elements;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Source.UI.Layers
{
    public class UIDialogueLayer : UILayer<IUIDialogue>
    {
        public ImageFader Blocker;
        public Button BlockerBtn;
        public Canvas BlockerCanvas;

        private List<IUIDialogue> _activeDialogues = new List<IUIDialogue>();
        
        public bool BlockerActive { get; private set; }
        
        public override void VInit()
        {
            base.VInit();

            // The blocker starts faded out and ignoring raycasts, so it neither shows nor swallows
            // clicks until a dialogue opens.
            Blocker.gameObject.SetActive(true);
            Blocker.FadeImmediate(false);
            Blocker.Images[0].raycastTarget = false;
            
            BlockerBtn.onClick.AddListener(HandleBlockerClick);
            
            foreach (var element in _elements)
            {
                // VInit runs after Init has instantiated every prefab into _elements, so each
                // dialogue gets these handlers before any initial open.
                element.OnOpenStart += () => { HandleOpeningElement(element); };
                element.OnCloseStart += () => { HandleClosingElement(element); };
            }
        }

        private void HandleOpeningElement(IUIElement element)
        {
            _activeDialogues.Add((IUIDialogue)element);
            SetBlocker(true);
            // Each call moves its object to the end of its parent's children, so within this layer
            // the dialogue comes after the blocker and draws over it.
            Blocker.transform.SetAsLastSibling();
            foreach (var connectedElement in element.ConnectedElements)
            {
                connectedElement.gameObject.transform.SetAsLastSibling();
            }
            element.gameObject.transform.SetAsLastSibling();
        }

        private void HandleClosingElement(IUIElement element)
        {
            _activeDialogues.Remove((IUIDialogue)element);
            if (_activeDialogues.Count == 0)
            {
                SetBlocker(false);
                return;
            }
            // The dialogue now at the top of the stack is brought in front of the others again.
            _activeDialogues.Last().gameObject.transform.SetAsLastSibling();
        }

        private void HandleBlockerClick()
        {
            if (_activeDialogues.Count == 0)
            {
                return;
            }
            var dialogue = _activeDialogues.Last();
            if (!dialogue.PreventAutoClose)
            {
                dialogue.Close();
            }
        }

        private void SetBlocker(bool active)
        {
            Blocker.Fade(active);
            Blocker.Images[0].raycastTarget = active;
            if (active)
            {
                BlockerActive = true;
            }
            else
            {
                // Clearing BlockerActive is delayed by one fixed update, so input handled in that
                // step still sees the blocker as present; a dialogue opened meanwhile keeps it.
                Run.NextFixedUpdate(() =>
                {
                    BlockerActive = _activeDialogues.Count > 0;
                });
            }
        }
    }
}
