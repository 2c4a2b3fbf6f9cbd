/*
 * Kinds of scene; SceneEntry lists them as scenes to preload.
 */
namespace Assets.Source
{
    public enum GameSceneType
    {
        Undefined,
        Topdown,
        Sidescroller
    }
}
