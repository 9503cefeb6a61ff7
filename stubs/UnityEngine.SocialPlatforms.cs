// Stand-in for Unity's social platform interfaces (UnityEngine.SocialPlatforms): only what the scripts read.
namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }
}
