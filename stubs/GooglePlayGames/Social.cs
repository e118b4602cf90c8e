// Stand-in for the engine's social API (UnityEngine.Social and
// UnityEngine.SocialPlatforms.ISocialPlatform), as far as sign-in through Google Play Games
// needs it: src/CloudManager.cs reads Social.Active and casts it to PlayGamesPlatform, which
// PlayGamesPlatform.Activate sets. Kept beside the Play Games stand-in, the only one to use it.
namespace UnityEngine.SocialPlatforms
{
    // The platform that Social.Active holds; the code calls nothing on it but through its cast.
    public interface ISocialPlatform
    {
    }
}

namespace UnityEngine
{
    public static class Social
    {
        // Null until a platform is activated (PlayGamesPlatform.Activate).
        public static UnityEngine.SocialPlatforms.ISocialPlatform Active { get; set; }
    }
}
