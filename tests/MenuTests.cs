/*
 * Menu tests that open scenes of the game through the World harness and drive them with text
 * commands: Do taps buttons, waits, presses keys and runs menu or GUI entries, Shows checks the
 * rendered screen lines, and Printed or Count checks the log. Saved progress and settings live in
 * PlayerPrefs, which the tests write to pick a current level before opening scene 1, the level
 * menu. Scene 0 is opened and waited on where ads have to play, and scene 4 holds the ad test GUI
 * and the pooler. Static state that survives between tests, the PlayerProgress handlers and a
 * private tap counter, is reset before use.
 */
using System.Reflection;
using Altevel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MenuTests : World
    {
        private const string RatePopup = "Enjoying the pizzeria";
        /// <summary>
        /// Screen line of a locked level button: no number and an empty star fill; Lines counts how
        /// many appear.
        /// </summary>
        private const string Locked = "Levels/Grid/Level(Clone): Button (locked), Image stars fill 0.00";
        private const string StorePage = "(opens https://play.google.com/store/apps/details?id=com.examplestudio.pizza)";

        /// <summary>
        /// xUnit makes a new instance for each test, so this clearing runs before every test.
        /// </summary>
        public MenuTests()
        {
            // Static handlers left by the menus of earlier tests.
            PlayerProgress.CurrentLevelChanged = null;
            PlayerProgress.LevelReplayed = null;
        }

        /// <summary>
        /// Counts log lines containing the text, where Printed only tells whether one does.
        /// </summary>
        private static int Count(string text)
        {
            return Engine.Printed.Count(line => line.Contains(text));
        }

        /// <summary>
        /// Counts screen lines equal to the whole text, since every locked button prints the same
        /// line.
        /// </summary>
        private static int Lines(string line)
        {
            return Example.Player.ScreenLines().Count(l => l == line);
        }

        private static UIGameLevelButton[] LevelButtons()
        {
            return UnityEngine.Object.FindObjectsOfType<UIGameLevelButton>();
        }

        /// <summary>
        /// Saves the current level first so the menu opened in scene 1 reads it.
        /// </summary>
        private static void OpenAt(int currentLevel)
        {
            PlayerPrefs.SetInt("CurrentLevel", currentLevel);
            Open(1);
        }

        [Fact]
        public void MenuShowsAPageOfLevelsLockedPastTheCurrentWithSavedStars()
        {
            // Level keys are zero-based: Level3 belongs to the fourth button, shown at 0.67, while
            // button 1, below the current level with nothing saved, shows 0.33.
            PlayerPrefs.SetFloat("Level3", 2f / 3);
            OpenAt(4);

            // With current level 4 on button 5, a page of 15 holds five open buttons and ten
            // locked ones that hide their numbers.
            Assert.Equal(15, LevelButtons().Length);
            Assert.True(Shows("Level(Clone) \"1\": Button, Image stars fill 0.33"));
            Assert.True(Shows("Level(Clone) \"4\": Button, Image stars fill 0.67"));
            Assert.True(Shows("Level(Clone) \"5\": Button, Image stars fill 0.00"));
            Assert.Equal(10, Lines(Locked));
            Assert.False(Shows("\"6\""));

            // Number is the zero-based level, so page p holds 15p to 15p + 14; by the sixth page
            // all 15 are locked.
            for (int page = 1; page <= 6; page++)
            {
                Do("tap Next");
                Assert.Equal(Enumerable.Range(15 * page, 15), LevelButtons().Select(b => b.Number));
            }
            Assert.Equal(15, Lines(Locked));
            for (int page = 0; page < 6; page++)
                Do("tap Previous");
            Assert.True(Shows("Level(Clone) \"4\": Button, Image stars fill 0.67"));
        }

        [Fact]
        public void OnePerThreeButtonShowsAnInterstitialOnEveryThirdTapOutsideThePause()
        {
            Open(0);
            Do("wait 1");
            // The tap count is a private static that outlives tests, so it is zeroed through
            // reflection.
            typeof(OnePerThreeAdsButton).GetField("count", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
            Engine.Build(() => new GameObject("Ad button", typeof(Button), typeof(OnePerThreeAdsButton)));

            Do("tap Ad button");
            Do("tap Ad button");
            Assert.Equal(0, Count("[ad] defaultZone plays"));
            Do("tap Ad button");
            Assert.Equal(1, Count("[ad] defaultZone plays"));
            // Three more taps bring no second ad while still within the pause after the first;
            // after 30 seconds, three more play one.
            for (int i = 0; i < 3; i++)
                Do("tap Ad button");
            Assert.Equal(1, Count("[ad] defaultZone plays"));
            Do("wait 30");
            for (int i = 0; i < 3; i++)
                Do("tap Ad button");
            Assert.Equal(2, Count("[ad] defaultZone plays"));
        }

        [Fact]
        public void WatchAdPlaysARewardedAdOrOpensTheNoAdsPopup()
        {
            // Opened straight into scene 1, the menu finds no ad and shows its popup instead;
            // after Reset, opening scene 0 and waiting a second, the same tap plays a rewarded ad.
            Open(1);
            Do("tap Watch ad");
            Assert.True(Shows("No ads to watch right now"));
            Assert.False(Printed("[ad]"));
            Do("tap OK");
            Assert.False(Shows("No ads to watch right now"));

            Engine.Reset();
            Open(0);
            Do("wait 1");
            Do("tap Watch ad");
            Assert.True(Printed("[ad] rewardedVideoZone plays"));
            Assert.False(Shows("No ads to watch right now"));
        }

        [Fact]
        public void TestSceneGuiButtonsPlayAdsAndMissingNetworksWarn()
        {
            Open(4);
            // Scene 4 warns once for each network that is not built in, while its GUI buttons
            // still play through Unity's zones.
            Assert.True(Printed("Warning: 'Chartboost' network is not built in"));
            Assert.True(Printed("Warning: 'Appodeal' network is not built in"));
            Do("gui Show Rewarded");
            Assert.True(Printed("[ad] rewardedVideoZone plays"));
            Do("gui Show Interstitial");
            Assert.True(Printed("[ad] defaultZone plays"));
        }

        [Fact]
        public void MusicOffSilencesTheMenuAndSettingsOutliveARestart()
        {
            Open(1);
            Assert.True(Printed("♪ menu music plays"));
            // Vibration is switched off too, so two changed settings and one untouched, Sound, are
            // checked after the restart.
            Do("tap Music");
            Assert.True(Printed("♪ menu music is silenced"));
            Do("tap Vibration");

            // Quit, Reset and setting the prefs file again stand for a restart, so the toggles
            // below have to come from what was saved.
            Engine.Quit();
            Engine.Reset();
            PlayerPrefs.FilePath = PlayerPrefs.FilePath;
            Open(1);

            Assert.True(Shows("Settings/Music: Toggle off"));
            Assert.True(Shows("Settings/Sound: Toggle on"));
            Assert.True(Shows("Settings/Vibration: Toggle off"));
            Assert.False(Printed("♪ menu music plays"));
        }

        [Fact]
        public void MenuReportsAnalyticsEvents()
        {
            // At current level 6 the rate popup opens, which is logged as a state change; rating
            // is logged with level6.
            OpenAt(6);
            Assert.True(Printed("[analytics] STATE_CHANGED: RateUsPopup"));
            Do("tap Rate");
            Assert.True(Printed("[analytics] RATE_US {VALUE=level6}"));
            Do("tap Music");
            Assert.True(Printed("[analytics] TOGGLE_CHANGED: Music {VALUE=False}"));
            // The editor command makes zero-based level 9 current, reported as level9.
            Do("menu PlayerProgress Set Current Level");
            Assert.True(Printed("[analytics] LEVEL_NEW {VALUE=level9}"));
            Do("tap Our games");
            Do("tap Game");
            Assert.True(Printed("[analytics] OUR_GAME_CLICK {VALUE=com.examplestudio.burger}"));
            Do("tap Close");
            Do("wait 3");

            // Button 3 selects zero-based level 2, below the current 9, so it is logged as a
            // replay, together with how long the levels were shown.
            Do("tap 3");
            Assert.True(Printed("[analytics] LEVEL_REPLAYED {VALUE=level2}"));
            Assert.True(Printed("[analytics] BUTTON_CLICK: Level(Clone) {VALUE=2}"));
            Assert.True(Printed("[analytics] LEVELS_SHOWN_TIME {VALUE="));
        }

        [Fact]
        public void RateUsPopupComesAtLevelSixUntilRatedAndEscapeCloses()
        {
            OpenAt(6);
            Assert.True(Shows(RatePopup));
            // Escape closes the popup without quitting.
            Do("key Escape");
            Assert.False(Shows(RatePopup));
            Assert.True(Engine.IsRunning);

            // After the rated flag is reset the popup returns at the same level; rating stores
            // RateUSKey 1 and opens the store page.
            Do("menu RateUs ResetRateUs");
            Open(1);
            Assert.True(Shows(RatePopup));
            Do("tap Rate");
            Assert.False(Shows(RatePopup));
            Assert.Equal(1, PlayerPrefs.GetInt("RateUSKey"));
            Assert.True(Printed(StorePage));
            Assert.True(Printed("[analytics] RATE_US"));

            // Once rated, level 20 brings no popup, so Escape with nothing open quits.
            OpenAt(20);
            Assert.False(Shows(RatePopup));
            Do("key Escape");
            Assert.False(Engine.IsRunning);
        }

        [Fact]
        public void AboutButtonsOpenPagesAndOurGamesCycles()
        {
            Open(1);
            foreach (var button in new[] { "Facebook", "Twitter", "VK", "Google+", "Rate us" })
                Do("tap " + button);
            foreach (var url in new[] { AboutUs.FB_URL, AboutUs.TW_URL, AboutUs.VK_URL, AboutUs.GP_URL })
                Assert.True(Printed("(opens " + url + ")"), url);
            Assert.True(Printed(StorePage));

            Do("tap Our games");
            // The list has three entries and wraps: Previous from the first goes to the last, the
            // all-games entry whose link opens the developer page, and two Nexts go round to the
            // second entry.
            Assert.True(Shows("OurGames/Preview: Image burger chef"));
            Do("tap Game");
            Assert.True(Printed("(opens https://play.google.com/store/apps/details?id=com.examplestudio.burger)"));
            Do("tap Previous game");
            Assert.True(Shows("OurGames/Preview: Image all our games"));
            Do("tap Game");
            Assert.True(Printed("(opens https://play.google.com/store/apps/developer?id=ExampleStudio)"));
            Do("tap Next game");
            Do("tap Next game");
            Assert.True(Shows("OurGames/Preview: Image sushi master"));
            Assert.True(Shows("OurGames/Previous game"));
        }

        [Fact]
        public void EditorCommandsSetClearAndOpenProgress()
        {
            Open(1);
            // Set Current Level makes level 9 current: buttons 1 to 10 open, 11 to 15 locked.
            // Clear Progress goes back to level 0, leaving 14 locked; Open All shows the page
            // holding button 90 with nothing locked.
            Do("menu PlayerProgress Set Current Level");
            Open(1);
            Assert.True(Shows("Level(Clone) \"10\": Button, Image stars fill 0.00"));
            Assert.Equal(5, Lines(Locked));

            Do("menu PlayerProgress Clear Progress");
            Open(1);
            Assert.True(Shows("Level(Clone) \"1\": Button, Image stars fill 0.00"));
            Assert.Equal(14, Lines(Locked));

            Do("menu PlayerProgress Open All");
            Open(1);
            Assert.Equal(1, Lines("Levels/Grid/Level(Clone) \"90\": Button, Image stars"));
            Assert.Equal(0, Lines(Locked));
        }

        [Fact]
        public void TestScenePoolerRecyclesItsFlyingObjects()
        {
            Open(4);
            // After 4 seconds 70 to 90 clones fly and keep moving; 6 seconds later the Foo objects
            // are the same list, so clones are reused rather than new ones made.
            Do("wait 4");
            var clones = Engine.Roots.Where(go => go.name.StartsWith("Foo")).ToList();
            var flying = clones.Where(go => go.activeSelf).ToList();
            Assert.InRange(flying.Count, 70, 90);
            var start = flying[0].transform.position;
            Do("wait 0.2");
            Assert.NotEqual(start, flying[0].transform.position);

            Do("wait 6");
            Assert.Equal(clones, Engine.Roots.Where(go => go.name.StartsWith("Foo")).ToList());
            Assert.InRange(clones.Count, 80, 120);
        }

        [Fact]
        public void SelectingALevelRaisesTheCurrentOrCountsAReplayWithinBounds()
        {
            var changed = new List<int>();
            var replayed = new List<int>();
            PlayerProgress.CurrentLevelChanged += changed.Add;
            PlayerProgress.LevelReplayed += replayed.Add;
            var progress = PlayerProgress.Instance;
            // With current level 2, selecting 5 raises it and fires CurrentLevelChanged; 3 and
            // then 5 again, at or below the current level, count as replays.
            PlayerPrefs.SetInt("CurrentLevel", 2);

            progress.SelectedLevel = 5;
            progress.SelectedLevel = 3;
            progress.SelectedLevel = 5;
            Assert.Equal(new[] { 5 }, changed);
            Assert.Equal(new[] { 3, 5 }, replayed);
            Assert.Equal(5, progress.CurrentLevel);

            // Out-of-range selections are clamped: 500 to the last level, 104, which becomes a new
            // current level, and -1 to 0.
            progress.SelectedLevel = 500;
            Assert.Equal(104, progress.CurrentLevel);
            progress.SelectedLevel = -1;
            Assert.Equal(0, progress.SelectedLevel);
            Assert.Equal(new[] { 5, 104 }, changed);

            // SetSelectedLevelProgress writes under the selected level, now 0, so into Level0.
            progress.SetLevelProgress(7, 0.5f);
            progress.SetSelectedLevelProgress(1);
            Assert.Equal(0.5f, PlayerPrefs.GetFloat("Level7"));
            Assert.Equal(1f, PlayerPrefs.GetFloat("Level0"));
        }

        [Fact]
        public void LevelPagesHideTheirEndButtonsAndLockedLevelsDoNotRespond()
        {
            // Level 104 is the last: its page shows button 105 and no Next; six Previous taps
            // reach the first page, which has no Previous.
            OpenAt(104);
            Assert.True(Shows("Level(Clone) \"105\": Button"));
            Assert.False(Shows("Levels/Next"));
            for (int page = 0; page < 6; page++)
            {
                Assert.True(Shows("Levels/Previous"));
                Do("tap Previous");
            }
            Assert.True(Shows("Level(Clone) \"1\": Button"));
            Assert.False(Shows("Levels/Previous"));

            OpenAt(0);
            // A tap on the locked second button reports false; a second later the scene is still 1
            // and no SelectedLevel is saved, while tapping button 1 loads another scene.
            Assert.False(LevelButtons()[1].GetComponent<Button>().Tap());
            Do("wait 1");
            Assert.Equal(1, Engine.ActiveScene);
            Assert.False(PlayerPrefs.HasKey("SelectedLevel"));
            Do("tap 1");
            Assert.NotEqual(1, Engine.ActiveScene);
        }

        [Fact]
        public void RateUsPopupComesAtMostOnceEveryFiveLevels()
        {
            // The popup first comes at level 6; after Later it stays away through level 10 and
            // returns at 11, five levels on.
            OpenAt(5);
            Assert.False(Shows(RatePopup));
            OpenAt(6);
            Assert.True(Shows(RatePopup));
            Do("tap Later");
            Assert.False(Shows(RatePopup));
            OpenAt(10);
            Assert.False(Shows(RatePopup));
            OpenAt(11);
            Assert.True(Shows(RatePopup));
        }

        [Fact]
        public void EscapeHidesTheTopPopupFirst()
        {
            // Our games opens over the rate popup; Escape or Close hides only Our games, and a
            // second Escape then closes the rate popup without quitting.
            OpenAt(6);
            Do("tap Our games");
            Assert.True(Shows("OurGames/Close"));
            Do("key Escape");
            Assert.False(Shows("OurGames/Close"));
            Assert.True(Shows(RatePopup));

            Do("tap Our games");
            Do("tap Close");
            Assert.False(Shows("OurGames/Close"));
            Assert.True(Shows(RatePopup));
            Do("key Escape");
            Assert.False(Shows(RatePopup));
            Assert.True(Engine.IsRunning);
        }

        [Fact]
        public void NonCyclicOurGamesHidesPreviousAtTheFirstAndNextAtTheLast()
        {
            Open(1);
            // Set before the popup opens; non-cyclic, Previous is hidden on the first entry and
            // Next on the third, the all-games entry.
            UnityEngine.Object.FindObjectsOfType<UIOurGamesPopup>(true).Single().IsNotCyclic = true;
            Do("tap Our games");
            Assert.True(Shows("OurGames/Preview: Image burger chef"));
            Assert.False(Shows("OurGames/Previous game"));
            Do("tap Next game");
            Do("tap Next game");
            Assert.True(Shows("OurGames/Preview: Image all our games"));
            Assert.False(Shows("OurGames/Next game"));
            Do("tap Previous game");
            Assert.True(Shows("OurGames/Preview: Image sushi master"));
            Assert.True(Shows("OurGames/Next game"));
        }
    }
}
