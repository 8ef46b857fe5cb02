// Stand-in of Unity's UnityEngine.UI, UnityEngine.SceneManagement and UnityEngine.SocialPlatforms, not Unity's code:
// the members that the game's scripts call, written from those calls.
using System;

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        private static Scene activeScene;

        public static Scene GetActiveScene()
        {
            return activeScene;
        }

        // Takes the current scene's objects out and makes the named scene the active one, for the host to fill.
        public static void LoadScene(string sceneName)
        {
            Engine.scene.Clear();
            activeScene = new Scene { name = sceneName };
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }

        void ReportScore(long score, string board, Action<bool> callback);
    }

    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        long value { get; }
    }
}
