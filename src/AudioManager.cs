/*
 * Creates one AudioManager object on first use and keeps it across scene loads. Each sound channel
 * gets a child object with its own AudioSource, made the first time that channel plays. A shared
 * paused flag makes a clip started during a pause begin held.
 */
using System.Collections.Generic;
using AudioEnum;
using UnityEngine;

namespace Audio
{
    /// <summary>
    /// Plays clips through one AudioSource per channel (a new clip on a channel replaces the one
    /// playing there); Pause and Unpause hold and resume every channel.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        private static AudioManager m_Instance;
        private Dictionary<SoundChannelType, AudioSource> m_Channels = new Dictionary<SoundChannelType, AudioSource>();
        private bool m_IsPaused;

        public static AudioManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    GameObject go = new GameObject("AudioManager");
                    // DontDestroyOnLoad keeps the channel sources alive through
                    // Application.LoadLevel, so sounds survive scene changes.
                    DontDestroyOnLoad(go);
                    m_Instance = go.AddComponent<AudioManager>();
                }
                return m_Instance;
            }
        }

        public void PlaySoundEffect(AudioClip clip, SoundChannelType channel, float delay, bool loop)
        {
            AudioSource source;
            if (!m_Channels.TryGetValue(channel, out source))
            {
                GameObject go = new GameObject(channel.ToString());
                go.transform.parent = transform;
                source = go.AddComponent<AudioSource>();
                m_Channels[channel] = source;
            }
            // The channel's source is stopped before its clip is swapped, so the old sound ends at
            // once.
            source.Stop();
            source.clip = clip;
            source.loop = loop;
            source.PlayDelayed(delay);
            // A clip started during a pause is scheduled and then paused at once, so Unpause
            // starts it with the others.
            if (m_IsPaused)
            {
                source.Pause();
            }
        }

        public static void Pause()
        {
            // Pause goes through Instance, so calling it before any sound has played creates the
            // manager with no channels.
            Instance.m_IsPaused = true;
            foreach (AudioSource source in Instance.m_Channels.Values)
            {
                source.Pause();
            }
        }

        public static void Unpause()
        {
            Instance.m_IsPaused = false;
            foreach (AudioSource source in Instance.m_Channels.Values)
            {
                source.UnPause();
            }
        }
    }
}
