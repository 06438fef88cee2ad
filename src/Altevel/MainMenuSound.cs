/*
 * Keeps music and other sound silent from Awake until the PlayerSettings music and sound events
 * turn them on. Music is controlled by muting its own source, and everything else by the global
 * listener volume.
 */
using UnityEngine;

namespace Altevel
{
    public class MainMenuSound : Singleton<MainMenuSound>
    {
        [SerializeField]
        private AudioSource bgSource;

        protected void Awake()
        {
            bgSource.mute = true;
            AudioListener.volume = 0f;
            Singleton<PlayerSettings>.Instance.OnMusicConfig += HandleMusicConfig;
            Singleton<PlayerSettings>.Instance.OnSoundConfig += HandleSoundConfig;
        }

        private void Start()
        {
            // Makes the music ignore the listener volume, so turning sound off leaves music to its
            // own setting.
            bgSource.ignoreListenerVolume = true;
        }

        void HandleMusicConfig(bool value)
        {
            bgSource.mute = !value;
        }

        void HandleSoundConfig(bool value)
        {
            AudioListener.volume = value ? 1 : 0;
        }
    }
}
