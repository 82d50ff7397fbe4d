// Stand-in for Unity's AudioSource, Camera, Collider and BoxCollider: the members this project calls.
// AudioSource.Play prints "play <its GameObject's name>" in place of sound.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;

        public void Play()
        {
            System.Console.WriteLine("play " + gameObject.name);
        }

        public void Stop()
        {
        }
    }

    public class Camera : Behaviour
    {
        public float depth;
    }

    public class Collider : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }
    }

    public class BoxCollider : Collider
    {
    }
}
