// Stand-in for the Unity engine's UnityEngine.UI, not the engine: a Text holds its string and draws nothing.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
