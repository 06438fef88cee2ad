/*
 * Vibrates the device only when the player's vibration setting is on.
 */
using Altevel;
using UnityEngine;

public class VibrationManager : Singleton<VibrationManager>
{
	public void Vibro()
    {
        if (Altevel.PlayerSettings.Instance.IsVibroOn)
        {
            Handheld.Vibrate();
        }
    }
}
