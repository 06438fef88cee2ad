/*
 * Declares five parameterless callbacks for video ad loading, failure, showing, finishing and
 * closing.
 */
namespace AppodealAds.Unity.Common
{
    public interface IVideoAdListener
    {
        void onVideoLoaded();
        void onVideoFailedToLoad();
        void onVideoShown();
        void onVideoFinished();
        void onVideoClosed();
    }
}
