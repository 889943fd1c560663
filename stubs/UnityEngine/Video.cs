// Stand-in for Unity's video module (UnityEngine.Video): imported by a script, nothing used.
namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
    }
}
