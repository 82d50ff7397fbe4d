// Stand-in for Unity's AudioSource, Camera, Collider and BoxCollider: the members this project calls.
// AudioSource.Play prints "play <its clip's name>" in place of sound (nothing without a clip), Stop "stop <its clip's name>" if it was playing.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;

        private bool playing;

        public void Play()
        {
            if (clip != null)
            {
                playing = true;
                System.Console.WriteLine("play " + clip.name);
            }
        }

        public void Stop()
        {
            if (playing)
            {
                playing = false;
                System.Console.WriteLine("stop " + clip.name);
            }
        }
    }

    public class Camera : Behaviour
    {
        public float depth;
    }

    /// Its enabled flag is Behaviour's.
    public class Collider : Behaviour
    {
    }

    public class BoxCollider : Collider
    {
    }
}
