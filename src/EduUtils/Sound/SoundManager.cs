using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.Sound
{
    /// <summary>
    /// The game's sounds, in named layers whose volume reaches their sounds, played on the scene's
    /// "SoundManager" object. One manager at a time: reset() forgets it, getInstance() makes a new
    /// one where there is none.
    /// </summary>
    public class SoundManager
    {
        private static SoundManager instance;

        private readonly GameObject speaker = GameObject.Find("SoundManager") ?? new GameObject("SoundManager");
        private readonly Dictionary<string, SoundLayer> layers = new Dictionary<string, SoundLayer>();
        private readonly List<AudibleSound> playing = new List<AudibleSound>();

        public static void reset()
        {
            instance = null;
        }

        public static SoundManager getInstance()
        {
            if (instance == null)
            {
                instance = new SoundManager();
            }
            return instance;
        }

        /// <summary>
        /// The clip in the layer, which is made on first use.
        /// </summary>
        public SoundClip addSound(AudioClip clip, string layer)
        {
            if (!layers.ContainsKey(layer))
            {
                layers[layer] = new SoundLayer();
            }
            return new SoundClip(clip, layers[layer]);
        }

        public SoundLayer getLayerByName(string name)
        {
            SoundLayer layer;
            layers.TryGetValue(name, out layer);
            return layer;
        }

        public AudibleSound Play(SoundClip clip)
        {
            AudioSource source = speaker.AddComponent<AudioSource>();
            source.clip = clip.Clip;
            source.volume = clip.Layer.Volume;
            source.Play();
            AudibleSound sound = new AudibleSound(clip, source);
            clip.Layer.sounds.Add(sound);
            playing.Add(sound);
            return sound;
        }

        public void StopAll()
        {
            foreach (AudibleSound sound in playing)
            {
                sound.Stop();
            }
        }
    }

    public class SoundLayer
    {
        internal readonly List<AudibleSound> sounds = new List<AudibleSound>();
        private float volume = 1f;

        public float Volume
        {
            get { return volume; }
            set
            {
                volume = value;
                foreach (AudibleSound sound in sounds)
                {
                    sound.Source.volume = value;
                }
            }
        }
    }

    public class SoundClip
    {
        internal readonly AudioClip Clip;
        internal readonly SoundLayer Layer;

        internal SoundClip(AudioClip clip, SoundLayer layer)
        {
            Clip = clip;
            Layer = layer;
        }

        /// <summary>
        /// The clip's length in seconds.
        /// </summary>
        public float Length
        {
            get { return Clip.length; }
        }
    }

    /// <summary>
    /// A sound playing on its own audio source.
    /// </summary>
    public class AudibleSound
    {
        internal readonly AudioSource Source;

        internal AudibleSound(SoundClip sound, AudioSource source)
        {
            Sound = sound;
            Source = source;
        }

        public SoundClip Sound { get; private set; }

        public bool loop
        {
            get { return Source.loop; }
            set { Source.loop = value; }
        }

        public void Stop()
        {
            Source.Stop();
        }
    }
}
