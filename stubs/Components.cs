// Stand-in for the engine's Camera, Animation, Renderer, TrailRenderer and SpriteRenderer: they hold what the game
// sets. An Animation has no clips here; Play marks it playing until its object is disabled.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float depth;
    }

    public class Animation : Behaviour
    {
        [NonSerialized] string playing;

        public bool isPlaying => playing != null;

        public bool Play(string animation)
        {
            playing = animation;
            return true;
        }

        void OnDisable() => playing = null;
    }

    public class Renderer : Component
    {
        public int sortingOrder;
    }

    public class TrailRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }
}
