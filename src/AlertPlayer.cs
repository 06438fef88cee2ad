/*
 * Plays AlertClip through the shared gameplay sound source each time this object is enabled.
 */
using UnityEngine;

public class AlertPlayer : MonoBehaviour 
{
    public AudioClip AlertClip;
    void OnEnable()
    {
        Altevel.Singleton<GamePlaySounds>.Instance.PlaySound(AlertClip);
    }
}
