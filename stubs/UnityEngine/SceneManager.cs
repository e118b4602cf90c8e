// Stand-in for the Unity engine's scene manager: a load happens at the end of the frame, through
// the scene table that the host registers in Engine.Scenes.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
    }
}
