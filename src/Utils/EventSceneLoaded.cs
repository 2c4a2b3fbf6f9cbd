/*
 * An event payload that carries the GameSceneType of a loaded scene.
 */
using Assets.Source.Patterns.EventBus.Events;
using Assets.Source.Settings;

namespace Assets.Source.Utils
{
    public class EventSceneLoaded : EventBase
    {
        public GameSceneType Type;
    }
}
