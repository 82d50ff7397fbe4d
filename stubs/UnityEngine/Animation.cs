// Stand-in for Unity's legacy Animation: its clips by name (enumerated as AnimationStates), Play and Stop.
// The clips are blank: playing one only marks it as playing.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationState
    {
        public string name;
    }

    public class Animation : Behaviour, IEnumerable
    {
        [SerializeField]
        private List<AnimationState> clips = new List<AnimationState>();

        private string playing;

        /// Adds a blank clip of that name; the first one is the default clip.
        public void AddClip(string newName)
        {
            clips.Add(new AnimationState { name = newName });
        }

        public bool isPlaying
        {
            get { return playing != null; }
        }

        public bool IsPlaying(string name)
        {
            return playing == name;
        }

        public bool Play()
        {
            return clips.Count > 0 && Play(clips[0].name);
        }

        public bool Play(string animation)
        {
            if (!clips.Exists(c => c.name == animation))
            {
                return false;
            }
            playing = animation;
            return true;
        }

        public void Stop()
        {
            playing = null;
        }

        public IEnumerator GetEnumerator()
        {
            return clips.GetEnumerator();
        }
    }
}
