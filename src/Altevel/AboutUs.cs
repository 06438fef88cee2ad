/*
 * Opens store and social pages with Application.OpenURL. The instance methods are meant for UI
 * buttons and reach the static methods through a short chain: RateUs goes to OpenGamePage, then
 * OpenBundlePage with the running app's bundle identifier. OurGames goes to OpenCompanyPage with
 * Application.companyName, which is used as the store developer id. The static overloads need no
 * instance, so other components such as UIOurGamesPopup call them directly with their own ids.
 */
using UnityEngine;

namespace Altevel
{
    public class AboutUs : Singleton<AboutUs>
    {
		/// <summary>
		/// Public profile addresses, each opened unchanged by its matching Our* method.
		/// </summary>
		public const string FB_URL = "https://www.facebook.com/profile.php?id=100000000000000";
		public const string TW_URL = "https://twitter.com/ExampleStudio";
		public const string VK_URL = "https://vk.com/example.studio";
		public const string GP_URL = "https://plus.google.com/u/1/100000000000000000000/posts";

        /// <summary>
        /// Store page prefixes; the bundle or developer id is appended to them by plain string
        /// concatenation, with no encoding.
        /// </summary>
        const string ANDROID_APP = "https://play.google.com/store/apps/details?id=";
        const string ANDROID_DEV = "https://play.google.com/store/apps/developer?id=";
        const string IOS_APP = "https://itunes.apple.com/app/id";
        const string IOS_DEV = "https://itunes.apple.com/developer/id";

        public string IOSAppId;
        public string IOSDeveloperId = "1000000000";

        public void RateUs()
        {
            OpenGamePage();
        }

        public void OurGames()
        {
            OpenCompanyPage();
        }

		public void OurFacebook()
		{
			Application.OpenURL(FB_URL);
		}

		public void OurTwitter()
		{
			Application.OpenURL(TW_URL);
		}

		public void OurVk()
		{
			Application.OpenURL(VK_URL);
		}

		public void OurGooglePlus()
		{
			Application.OpenURL(GP_URL);
		}

        public void OpenGamePage()
        {
            OpenBundlePage();
        }

        public void OpenBundlePage()
        {
            OpenBundlePage(Application.bundleIdentifier);
        }


        public void OpenCompanyPage()
        {
            OpenCompanyPage(Application.companyName);
        }

		/// <summary>
		/// Appends companyId to the Android developer-page prefix, so a company name with spaces
		/// goes into the URL as is.
		/// </summary>
		public static void OpenCompanyPage(string companyId)
		{
			Application.OpenURL(ANDROID_DEV + companyId);
		}

		public static void OpenBundlePage(string bundle)
		{
			Application.OpenURL(ANDROID_APP + bundle);
		}
    }
}
