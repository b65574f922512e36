/*
 * Plays looping background music and overlapping one-shot effects on two AudioSources it adds to
 * its own object, loading each clip by name from the sounds bundle on every call.
 * GameDataManager.IsOpenSound is read at startup for the mute state and again on every play
 * request, while StopSound and StartSound only flip the sources' mute flags.
 */
using UnityEngine;

namespace Takeout2
{
    /// <summary>
    /// 声音: 背景音乐与音效
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        #region Fields
        public static SoundManager Instance;
        private AudioSource m_BgmSource;
        private AudioSource m_EffectSource;
        #endregion

        #region Unity Methods
        void Awake()
        {
            Instance = this;
            m_BgmSource = gameObject.AddComponent<AudioSource>();
            m_BgmSource.loop = true;
            m_EffectSource = gameObject.AddComponent<AudioSource>();
            // Both sources start muted when sound is off in saved settings, so GameDataManager
            // must be loaded before this Awake.
            m_BgmSource.mute = !GameDataManager.IsOpenSound;
            m_EffectSource.mute = !GameDataManager.IsOpenSound;
        }
        #endregion

        #region Public Methods
        public void PlayBGM(string soundName)
        {
            if (!GameDataManager.IsOpenSound || string.IsNullOrEmpty(soundName))
            {
                return;
            }
            // Asking for the track that is already playing does nothing, so repeated calls do not
            // restart it from the beginning.
            if (m_BgmSource.isPlaying && m_BgmSource.clip != null && m_BgmSource.clip.name == soundName)
            {
                return;
            }
            m_BgmSource.clip = LoadClip(soundName);
            m_BgmSource.Play();
        }

        public void PlayEffect(string soundName)
        {
            if (!GameDataManager.IsOpenSound || string.IsNullOrEmpty(soundName))
            {
                return;
            }
            // PlayOneShot lets several effects overlap on one source without replacing its clip.
            m_EffectSource.PlayOneShot(LoadClip(soundName));
        }

        /// <summary>
        /// 关闭声音
        /// </summary>
        public void StopSound()
        {
            m_BgmSource.Stop();
            m_EffectSource.Stop();
            m_BgmSource.mute = true;
            m_EffectSource.mute = true;
        }

        /// <summary>
        /// 打开声音
        /// </summary>
        public void StartSound()
        {
            // Unmuting does not restart music stopped by StopSound; PlayBGM has to be called
            // again.
            m_BgmSource.mute = false;
            m_EffectSource.mute = false;
        }
        #endregion

        #region Private Methods
        private AudioClip LoadClip(string soundName)
        {
            return AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, soundName);
        }
        #endregion
    }
}
