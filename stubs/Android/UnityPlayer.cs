// Stand-in for the Java class com.unity3d.player.UnityPlayer of Unity's Android player: only its
// static currentActivity, the running app's activity, which the plugin is built with.
namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static readonly UnityPlayer currentActivity = new UnityPlayer();
    }
}
