/*
 * Declares internal delegates: one parameterless, and one taking an amount and a name.
 */
namespace AppodealAds.Unity.iOS
{
    internal delegate void AppodealNativeDelegate();
    internal delegate void AppodealRewardedVideoDidFinishDelegate(int amount, string name);
}
