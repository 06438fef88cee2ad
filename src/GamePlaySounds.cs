/*
 * Plays the gameplay audio. One-shot effects go through soundSource, while the tick, café noise
 * and music are background sources started by PlayBgSound and paused by StopBgSounds. Awake starts
 * everything silent, and the PlayerSettings events then unmute the music and noise (music setting)
 * or restore the listener volume and the tick (sound setting). Because the background sources
 * ignore the listener volume, only their mute flags control them, while one-shot effects follow
 * AudioListener.volume.
 */
using Altevel;
using UnityEngine;

public class GamePlaySounds : Singleton<GamePlaySounds>
{
    [SerializeField]
    AudioSource soundSource;

    [SerializeField]
    AudioClip cookedSound;
    [SerializeField]
    AudioClip failSound;
    [SerializeField]
    AudioClip timerRing;
    [SerializeField]
    AudioClip starsTick;
    [SerializeField]
    AudioClip allStarsSound;

    [SerializeField]
    AudioClip readySound;
    [SerializeField]
    AudioClip goSound;
    [SerializeField]
    AudioClip lvlCompleteSound;

    [SerializeField]
    AudioClip newIngrSound;

    [SerializeField]
    AudioSource caffeNoiseSource;
    [SerializeField]
    AudioSource tickSoundSource;
    [SerializeField]
    AudioSource musicSource;

    protected void Awake()
    {
        // Starts fully silent; only the two settings handlers below turn any sound back on.
        tickSoundSource.mute = musicSource.mute = caffeNoiseSource.mute = true;
        AudioListener.volume = 0;
        Singleton<PlayerSettings>.Instance.OnMusicConfig += HandleMusicConfig;
        Singleton<PlayerSettings>.Instance.OnSoundConfig += HandleSoundConfig;
    }

    void Start()
    {
        GameController gameController = Singleton<GameController>.Instance;
        // The success and fail sounds play on every cooked or failed pizza through the
        // GameController events.
        gameController.OnPizzaCooked += PlaySuccess;
        gameController.OnPizzaFailed += PlayFail;

        // From here on these three sources are unaffected by AudioListener.volume, so a listener
        // volume of 0 from the sound setting does not silence the music.
        caffeNoiseSource.ignoreListenerVolume = true;
        tickSoundSource.ignoreListenerVolume = true;
        musicSource.ignoreListenerVolume = true;
    }

    public void PlaySound(AudioClip clip)
    {
        soundSource.PlayOneShot(clip);
    }

    void PlaySuccess()
    {
        soundSource.PlayOneShot(cookedSound);
    }

    void PlayFail()
    {
        soundSource.PlayOneShot(failSound);
    }

    public void PlayBgSound()
    {
        tickSoundSource.Play();
        caffeNoiseSource.Play();
        musicSource.Play();
    }

    public void StopBgSounds()
    {
        tickSoundSource.Pause();
        caffeNoiseSource.Pause();
        musicSource.Pause();
    }

    void HandleMusicConfig(bool value)
    {
        // The music setting covers both the music and the café noise, but not the tick.
        caffeNoiseSource.mute = musicSource.mute = !value;
    }

    void HandleSoundConfig(bool value)
    {
        // The global listener volume silences every one-shot effect, and the tick is muted along
        // with them because it ignores that volume.
        AudioListener.volume = value ? 1 : 0;
        tickSoundSource.mute = !value;
    }

    public void PlayTimerRing()
    {
        soundSource.PlayOneShot(timerRing);
    }

    public void PlayLvlComplete()
    {
        soundSource.PlayOneShot(lvlCompleteSound);
    }

    public void PlayStarTick()
    {
        soundSource.PlayOneShot(starsTick);
    }

    public void PlayAllStarsCollected()
    {
        soundSource.PlayOneShot(allStarsSound);
    }

    public void PlayReady()
    {
        soundSource.PlayOneShot(readySound);
    }

    public void PlayGo()
    {
        soundSource.PlayOneShot(goSound);
    }

    public void PlayNewIngredient()
    {
        soundSource.PlayOneShot(newIngrSound);
    }
}
