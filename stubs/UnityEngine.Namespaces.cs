// Stand-in for the Unity engine's namespaces beside UnityEngine that src/ uses.
namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
    }
}

namespace UnityEngine.UI
{
}
