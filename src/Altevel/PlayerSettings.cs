using System;
using UnityEngine;
using UnityEngine.UI;

namespace Altevel
{
    /// <summary>
    /// Music, sound and vibration switches, on at first and kept in PlayerPrefs. The menu's
    /// toggles show and change them; the play scene has none and only reads them.
    /// </summary>
    public class PlayerSettings : Singleton<PlayerSettings>
    {
        private const string musicKey = "Music";
        private const string soundKey = "Sound";
        private const string vibroKey = "Vibro";

        public event Action<bool> OnMusicConfig;
        public event Action<bool> OnSoundConfig;

        public Toggle MusicToggle;
        public Toggle SoundToggle;
        public Toggle VibroToggle;

        public bool IsMusicOn
        {
            get { return PlayerPrefs.GetInt(musicKey, 1) == 1; }
        }

        public bool IsSoundOn
        {
            get { return PlayerPrefs.GetInt(soundKey, 1) == 1; }
        }

        public bool IsVibroOn
        {
            get { return PlayerPrefs.GetInt(vibroKey, 1) == 1; }
        }

        /// <summary>
        /// Runs after every Awake has subscribed, so the listeners all get the saved values.
        /// </summary>
        private void Start()
        {
            InitToggle(MusicToggle, IsMusicOn, SetMusic);
            InitToggle(SoundToggle, IsSoundOn, SetSound);
            InitToggle(VibroToggle, IsVibroOn, SetVibro);

            if (OnMusicConfig != null) OnMusicConfig(IsMusicOn);
            if (OnSoundConfig != null) OnSoundConfig(IsSoundOn);
        }

        private static void InitToggle(Toggle toggle, bool value, UnityEngine.Events.UnityAction<bool> onChanged)
        {
            if (toggle == null)
                return;

            toggle.SetIsOnWithoutNotify(value);
            toggle.onValueChanged.AddListener(onChanged);
        }

        private void SetMusic(bool value)
        {
            PlayerPrefs.SetInt(musicKey, value ? 1 : 0);
            if (OnMusicConfig != null) OnMusicConfig(value);
        }

        private void SetSound(bool value)
        {
            PlayerPrefs.SetInt(soundKey, value ? 1 : 0);
            if (OnSoundConfig != null) OnSoundConfig(value);
        }

        private void SetVibro(bool value)
        {
            PlayerPrefs.SetInt(vibroKey, value ? 1 : 0);
        }
    }
}
