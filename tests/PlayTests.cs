/*
 * Plays the game through the World helpers. Each test seeds PlayerPrefs, opens a scene with Open
 * and types commands with Do, then checks the screen lines, the printed output and singletons such
 * as GameController, RecipeManager, LevelGenerator, PizzaManager, ScoreManager and GameTimer. The
 * private helpers build on each other: Play seeds the level prefs and opens scene 3 past its
 * countdown, Cook taps the current recipe and waits for the next tray, and Win repeats Cook until
 * the complete popup shows. The second group calls generator, controller and tray methods
 * directly, reading private fields by reflection where a test needs them.
 */
using System.Reflection;
using System.Text.RegularExpressions;
using Altevel;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Play from the start: preloader, level pick, set-up, cooking, win, timer, continue, ads, settings and analytics; and the rules they rest on.</summary>
    public class PlayTests : World
    {
        /// <summary>The keys of the ingredient buttons, in the order of the Ingredient enum.</summary>
        private const string Keys = "BTCPSOUMHLAG";

        /// <summary>
        /// The instance is looked up on each access and never cached here.
        /// </summary>
        private static GameController Controller
        {
            get { return Singleton<GameController>.Instance; }
        }

        /// <summary>
        /// This returns the manager's list itself, so tests can use Assert.Same and NotSame to tell
        /// whether a new recipe object replaced it.
        /// </summary>
        private static List<Ingredient> Recipe
        {
            get { return Singleton<RecipeManager>.Instance.Recipe; }
        }

        /// <summary>The screen line of the object at that path, or an empty string.</summary>
        private static string Line(string path)
        {
            // Lines take the form `path: ...` or `path "text"...`, so "Recipe/Board/Item 1"
            // matches neither "Item 10" nor the child line "Item 1/Arrow: Image arrow". With no
            // match the result is empty, and callers test Length or compare it with string.Empty.
            return Player.ScreenLines().FirstOrDefault(l => l.StartsWith(path + ":") || l.StartsWith(path + " \"")) ?? string.Empty;
        }

        /// <summary>Plays the zero-based level as if picked in the menu: countdown done, tray built.</summary>
        private static void Play(int level, int current = -1)
        {
            // SelectedLevel is zero-based. CurrentLevel is raised to at least that level, so
            // Play(9, 30) keeps CurrentLevel at 30 and level 10 counts as already reached.
            PlayerPrefs.SetInt("SelectedLevel", level);
            PlayerPrefs.SetInt("CurrentLevel", Math.Max(level, current));
            Open(3);
            // The wait covers the countdown, so later taps reach unlocked buttons.
            Do("wait 3");
        }

        /// <summary>Taps the recipe through and waits for the next tray.</summary>
        private static void Cook()
        {
            // ToList copies the parts first, so the loop keeps the recipe it started with even if
            // a new one replaces it.
            foreach (var part in Recipe.ToList())
                Do("tap " + part);
            // The two-second wait lets the cooked tray clear and the next recipe appear.
            Do("wait 2");
        }

        private static void Win()
        {
            // At most 30 pizzas are tried, so a level that never completes fails the assertion
            // instead of looping forever.
            for (int i = 0; i < 30 && !Shows("Complete/"); i++)
                Cook();
            Assert.True(Shows("Complete/"));
        }

        /// <summary>An ingredient of the level that is not the one the recipe wants at that position.</summary>
        private static Ingredient Wrong(int position)
        {
            // First throws if every ingredient equals the wanted one. Generated levels hold at
            // least four distinct ingredients, so one is always found.
            return Controller.CurrentLevelData.Ingredients.First(i => i != Recipe[position]);
        }

        private static IEnumerable<string> ShownButtons()
        {
            // Splitting on '/' and ':' turns "Ingredients/Tomato: Button" into ["Ingredients",
            // "Tomato", " Button"], and index 1 is the button name.
            return Player.ScreenLines().Where(l => l.StartsWith("Ingredients/")).Select(l => l.Split('/', ':')[1]).ToList();
        }

        private static bool TrayHasParts()
        {
            // Any line under Tray/ means at least one part sits on the tray.
            return Player.ScreenLines().Any(l => l.StartsWith("Tray/"));
        }

        // ---- played from the start ----

        [Fact]
        public void PreloaderOpensTheMenu()
        {
            Open(0);

            // Scene 0, the preloader, hands over to scene 1, the menu, whose grid shows the level
            // 1 button.
            Assert.Equal(1, Engine.ActiveScene);
            Assert.True(Shows("Levels/Grid/Level(Clone) \"1\": Button"));
        }

        [Fact]
        public void TappingLevel1SavesItAndLoadsThePlaySceneThroughTheLoadingScene()
        {
            var left = new List<(int scene, List<string> lines)>();
            // The handler stores the scene and screen as they stood when each load began.
            Action record = () => left.Add((Engine.ActiveScene, Player.ScreenLines()));
            Open(1);
            Engine.SceneLoading += record;
            try
            {
                Do("tap 1");
            }
            finally
            {
                // Removing the handler in finally clears it even if the tap throws.
                Engine.SceneLoading -= record;
            }

            Assert.True(PlayerPrefs.HasKey("SelectedLevel"));
            // The button labelled "1" saves the zero-based index 0.
            Assert.Equal(0, PlayerPrefs.GetInt("SelectedLevel"));
            // Two loads happen: from the menu (1), then from the loading scene (2). left[1] holds
            // the loading screen with its percent text, and play ends in scene 3.
            Assert.Equal(new[] { 1, 2 }, left.Select(l => l.scene));
            Assert.Contains(left[1].lines, l => Regex.IsMatch(l, "^Loading/Percent: \"\\d+%\"$"));
            Assert.Equal(3, Engine.ActiveScene);
        }

        [Fact]
        public void PlaySceneShowsLevelCountdownRecipeButtonsPizzasTimeAndHelp()
        {
            Open(1);
            Do("tap 1");
            var countdown = new List<string>();
            // The test steps single frames so no countdown phrase is missed, and it records only
            // changes so each phrase appears once.
            for (int i = 0; i < 150; i++)
            {
                Engine.Frame();
                var text = Line("Countdown/Text");
                if (text.Length > 0 && (countdown.Count == 0 || countdown.Last() != text))
                    countdown.Add(text);
            }
            Do("wait 0.5");

            // Split('"')[1] takes the quoted text, so `Countdown/Text: "Go!"` gives Go!.
            Assert.Equal(new[] { "Ready?", "Steady!", "Go!" }, countdown.Select(l => l.Split('"')[1]));
            Assert.Equal("Level: \"Level 1\"", Line("Level"));
            var recipe = Recipe;
            Assert.Equal(Ingredient.PizzaBase, recipe[0]);
            for (int i = 0; i < recipe.Count; i++)
                Assert.Equal("Recipe/Board/Item " + (i + 1) + ": Image " + Scenes.SpriteName(recipe[i]), Line("Recipe/Board/Item " + (i + 1)));
            Assert.Equal(string.Empty, Line("Recipe/Board/Item " + (recipe.Count + 1)));
            // Level 1 offers only the first four ingredients.
            Assert.Equal(new[] { "PizzaBase", "Tomato", "Cheese", "Pepper" }, ShownButtons());
            var level = Controller.CurrentLevelData;
            Assert.Equal("Pizzas left: \"" + level.RecipesCount + "\"", Line("Pizzas left"));
            var shown = Line("Time").Split('"')[1];
            // The shown time is like "00:35". Prefixing "00:" turns it into "00:00:35", which
            // parses as 35 seconds. The range allows up to two seconds to have run since the
            // countdown.
            Assert.InRange(TimeSpan.Parse("00:" + shown).TotalSeconds, level.TimeForLevel - 2, level.TimeForLevel);
            Assert.True(Shows("Help/Hint"));
            Assert.True(Shows("Recipe/Board/Item 1/Arrow: Image arrow"));
        }

        [Fact]
        public void HardLevelsShuffleTheButtonRowAndOtherLevelsKeepItsOrder()
        {
            var order = Enum.GetNames<Ingredient>();
            Play(0);
            Assert.Equal(order.Take(4), ShownButtons());
            // Zero-based level 91 is above 90, so it counts as a hard level.
            Play(91);
            if (ShownButtons().SequenceEqual(order))
                Play(91); // the one draw in 12! that keeps the order
            // Each button's x is read. Sorted, the values must be exactly 0 to 11, so the shuffle
            // only moves buttons among the same twelve slots.
            var places = UnityEngine.Object.FindObjectOfType<ComponentsBehaviour>().buttons.Select(b => b.transform.localPosition.x);
            Assert.Equal(Enumerable.Range(0, 12).Select(i => (float)i), places.OrderBy(x => x));
            Assert.NotEqual(order, ShownButtons());
        }

        [Fact]
        public void ButtonsStayLockedDuringTheCountdownAfterALostLevelIsRestarted()
        {
            Play(0);
            // The 35-second wait is assumed to outlast level 1's timer.
            Do("wait 35");
            Assert.True(Shows("Lost/"));
            Do("tap Restart");
            Assert.True(Shows("Countdown/Text: \"Ready?\""));

            // A tap during the restarted countdown must not throw, must not place a part and must
            // not print an error.
            Assert.Null(Record.Exception(() => Do("tap PizzaBase")));
            Assert.False(TrayHasParts());
            Assert.False(Printed("Error:"));
        }

        [Fact]
        public void RightTapsMoveOnWrongOneFailsLastOneCooks()
        {
            Play(0);
            var recipe = Recipe;
            var parts = recipe.ToList();

            Do("tap " + parts[0]);
            // One right tap moves the arrow to item 2 and puts the base on the tray.
            Assert.True(Shows("Recipe/Board/Item 2/Arrow"));
            Assert.True(Shows("Tray/PizzaBase(Clone): Sprite pizza base"));

            // A wrong part at position 1 plays the fail sound and vibrates. After the wait the
            // same recipe object stays, the tray is empty and the arrow is back on item 1.
            Do("tap " + Wrong(1));
            Assert.True(Printed("♪ fail"));
            Assert.True(Printed("(the device vibrates)"));
            Do("wait 2");
            Assert.Same(recipe, Recipe);
            Assert.Equal(parts, Recipe);
            Assert.False(TrayHasParts());
            Assert.True(Shows("Recipe/Board/Item 1/Arrow"));

            foreach (var part in parts)
                Do("key " + Keys[(int)part]);
            Assert.True(Printed("♪ cooked"));
            // One cooked pizza brings the count down to 3.
            Assert.Equal("Pizzas left: \"3\"", Line("Pizzas left"));
            Do("wait 2");
            Assert.NotSame(recipe, Recipe);
            Assert.Equal("Recipe/Board/Item 1: Image pizza base", Line("Recipe/Board/Item 1"));
        }

        [Fact]
        public void WinShowsStarsSavesProgressAndRestartOrNextPlaysOn()
        {
            Play(9);
            Win();

            Assert.Equal("Complete/Cooked: \"3\"", Line("Complete/Cooked"));
            Assert.Matches("^Complete/Time left: \"00:\\d\\d\"$", Line("Complete/Time left"));
            Do("wait 2");
            var fill = Singleton<ScoreManager>.Instance.starsActivator.GetComponent<UnityEngine.UI.Image>().fillAmount;
            // Rounding fill / 0.33 gives the star count: a fill of 0.66 gives 2, and 0.99 or 1
            // gives 3.
            int stars = (int)Math.Round(fill / 0.33f);
            Assert.InRange(stars, 1, 3);
            // The result is saved as stars / 3 under "Level" plus the zero-based index. The win
            // also moves SelectedLevel on to 10.
            Assert.Equal(stars / 3f, PlayerPrefs.GetFloat("Level9"), 3);
            Assert.Equal(10, PlayerPrefs.GetInt("SelectedLevel"));

            // Restart replays the same level, so SelectedLevel goes back to 9.
            Do("tap Restart");
            Assert.Equal("Level: \"Level 10\"", Line("Level"));
            Assert.Equal(9, PlayerPrefs.GetInt("SelectedLevel"));

            Do("wait 3");
            Win();
            // Zero-based level 10 has 4 + 10 / 10 = 5 ingredients, so Next first shows the new
            // ingredient.
            Do("tap Next");
            Assert.True(Shows("NewIngredient/Ingredient: Image sausage"));
            Do("tap OK");
            Assert.Equal("Level: \"Level 11\"", Line("Level"));
        }

        [Fact]
        public void TimerCountsDownAlertsAndAtZeroShowsTheLostPopup()
        {
            Play(0);
            // One pizza is cooked so the lost popup has a count of 1 to show.
            Cook();
            var times = new List<string>();
            // The time is sampled every half second, up to 100 samples, until the lost popup
            // shows.
            while (!Shows("Lost/") && times.Count < 100)
            {
                Do("wait 0.5");
                times.Add(Line("Time"));
            }

            // Substring(3) of "00:07" gives "07", which parses to 7. Distinct keeps each second
            // once.
            var seconds = times.Select(l => int.Parse(l.Split('"')[1].Substring(3))).Distinct().ToList();
            // The seconds must fall by one with none skipped, down to 0. For example, a first
            // value of 12 gives 12, 11, ..., 0.
            Assert.Equal(Enumerable.Range(0, seconds[0] + 1).Reverse(), seconds);
            Assert.Contains("Time: \"00:07\"", times);
            // 7 seconds shows no alert, and the alert starts at 6.
            Assert.Contains("Time: \"00:06\", [Alert]", times);
            Assert.True(Shows("Lost/Title: \"Time is up!\""));
            Assert.Equal("Lost/Cooked: \"1\"", Line("Lost/Cooked"));
            Assert.True(Printed("♪ timer ring"));
        }

        [Fact]
        public void ContinueOnLostPlaysTheRewardedAdAndGivesTenSeconds()
        {
            Open(0);
            Do("tap 1");
            // The 36 seconds cover the countdown and the whole of level 1's time.
            Do("wait 36");
            Assert.True(Shows("Lost/Continue: Button"));

            Do("tap Continue");

            Assert.True(Printed("[ad] rewardedVideoZone plays"));
            Assert.False(Shows("Lost/"));
            Do("wait 1");
            // One second after the ten seconds are added, the timer shows 10 or 9, depending on
            // where the frame falls.
            Assert.Matches("^Time: \"00:(10|09)\"$", Line("Time"));
            Do("wait 3");
            // Four seconds in, the time reaches 7 or 6, and the alert appears.
            Assert.Matches("^Time: \"00:0[67]\", \\[Alert\\]$", Line("Time"));
        }

        [Fact]
        public void CompletePopupShowsAnInterstitial()
        {
            // The test goes through the preloader and menu instead of Play, then wins level 1. The
            // complete popup must print an interstitial ad line.
            Open(0);
            Do("tap 1");
            Do("wait 3");
            Win();

            Assert.True(Printed("[ad] defaultZone plays"));
        }

        [Fact]
        public void SoundOffSilencesTheGameSounds()
        {
            // The setting is saved before the scene opens.
            PlayerPrefs.SetInt("Sound", 0);
            Play(0);
            // Vibration stays on, but none of the listed sound lines may appear.
            Do("tap " + Wrong(0));

            Assert.True(Printed("(the device vibrates)"));
            Assert.DoesNotContain(Engine.Printed, l => l.StartsWith("♪ ready") || l.StartsWith("♪ go") || l.StartsWith("♪ click")
                || l.StartsWith("♪ fail") || l.StartsWith("♪ tick"));
        }

        [Fact]
        public void VibrationOffStopsTheVibrationOnAWrongTap()
        {
            PlayerPrefs.SetInt("Vibro", 0);
            Play(0);
            Do("tap " + Wrong(0));

            Assert.True(Printed("♪ fail"));
            Assert.False(Printed("(the device vibrates)"));
        }

        [Fact]
        public void LevelEventsAreReportedOnceHoweverOftenTheMenuWasOpened()
        {
            // The menu is opened twice before the level is picked. Assert.Single then requires
            // each level event to be printed exactly once.
            PlayerPrefs.SetInt("CurrentLevel", 2);
            Open(1);
            Open(1);
            Do("tap 3");
            Do("wait 4");
            Win();
            Assert.Single(Engine.Printed, l => l.Contains("LEVEL_REPLAYED {VALUE=level2}"));
            Assert.Single(Engine.Printed, l => l.Contains("LEVEL_NEW {VALUE=level3}"));
        }

        // ---- the rules play rests on ----

        [Fact]
        public void GenerateLevel_AddsAnIngredientEachTenLevelsMakesLevelsAbove90HardAndKeepsEnoughPizzas()
        {
            // The play scene is opened so the generator singleton exists.
            Open(3);
            var generator = Singleton<LevelGenerator>.Instance;
            // The private curve is read by reflection so the expected time can be worked out the
            // same way.
            var resultTime = (AnimationCurve)typeof(LevelGenerator)
                .GetField("ResultTime", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(generator);

            for (int level = 0; level < 105; level++)
            {
                var data = generator.GenerateLevel(level);

                // The number of ingredients is 4 + level / 10, capped at 12. Level 0 gets 4, level
                // 25 gets 6, and level 80 and above get 12.
                Assert.Equal(Enum.GetValues<Ingredient>().Take(Math.Min(4 + level / 10, 12)), data.Ingredients);
                Assert.Equal(level > 90, data.IsHardLevel);
                // The time is ceil(curve(level / 105) * actions). With a curve value of 0.5 and 20
                // actions it is 10, and a hard level then multiplies by 1.2 and rounds up again,
                // giving 12.
                int time = (int)Math.Ceiling(resultTime.Evaluate(level / 105f) * data.TotalActions);
                Assert.Equal(level > 90 ? (int)Math.Ceiling(time * 1.2f) : time, data.TimeForLevel);
                // There must be enough pizzas that, at the largest size, they cover all actions.
                // For example, 60 actions with a maximum size of 7 need at least 9 pizzas.
                Assert.True(data.RecipesCount >= Math.Ceiling(data.TotalActions / (double)generator.GetMaxCount(data.Ingredients)), "level " + level);
            }
        }

        [Fact]
        public void GenerateRecipe_StartsWithTheBaseNeverRepeatsInARowKeepsTheSizeAndMirrorsPairs()
        {
            Open(3);
            var generator = Singleton<LevelGenerator>.Instance;
            var levels = Enumerable.Range(0, 105).Select(generator.GenerateLevel).ToList();
            var ingredients = Enum.GetValues<Ingredient>();
            // More actions a pizza than the images allow: every size held at the maximum.
            levels.Add(new LevelData { Ingredients = ingredients.Take(4).ToArray(), TotalActions = 100, ActionsLeft = 100, RecipesCount = 10 });

            // Recipes are random, so every level is checked five times.
            for (int run = 0; run < 5; run++)
            {
                foreach (var data in levels)
                {
                    // Resetting the counters replays each level from its first pizza.
                    data.ActionsLeft = data.TotalActions;
                    data.PizzaNumber = 0;
                    int max = generator.GetMaxCount(data.Ingredients);
                    for (int pizza = 0; pizza < data.RecipesCount; pizza++)
                    {
                        var recipe = generator.GenerateRecipe(data);

                        Assert.Equal(Ingredient.PizzaBase, recipe[0]);
                        Assert.InRange(recipe.Count, 3, max);
                        Assert.All(recipe.Zip(recipe.Skip(1)), pair => Assert.NotEqual(pair.First, pair.Second));
                        Assert.All(recipe, part => Assert.Contains(part, data.Ingredients));
                        // The base appears at most once in a recipe, and any other part at most
                        // twice.
                        Assert.All(recipe.GroupBy(p => p), g => Assert.True(g.Count() <= (g.Key == Ingredient.PizzaBase ? 1 : 2)));
                        // The 100-action level is larger than the images allow, so every recipe
                        // there is held at the maximum size.
                        if (data.TotalActions == 100)
                            Assert.Equal(max, recipe.Count);
                    }
                }

                // 60 actions in 10 pizzas with 8 ingredients: sizes 5 to 7, no clamping in the first pairs.
                var even = new LevelData { Ingredients = ingredients.Take(8).ToArray(), TotalActions = 60, ActionsLeft = 60, RecipesCount = 10 };
                for (int pair = 0; pair < 3; pair++)
                {
                    int first = generator.GenerateRecipe(even).Count;
                    Assert.InRange(first, 5, 7);
                    // Two pizzas in a row add up to 12, which is twice the 60 / 10 average.
                    Assert.Equal(12, first + generator.GenerateRecipe(even).Count);
                }
            }

            // A part with three images: the recipe stops when no repeat is left and gives back the rest.
            var images = (Dictionary<Ingredient, int>)typeof(LevelGenerator).GetField("imageCounts", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(generator);
            // Tomato is given only three images.
            images[Ingredient.Tomato] = 3;
            var three = new LevelData { Ingredients = ingredients.Take(4).ToArray(), TotalActions = 100, ActionsLeft = 100, RecipesCount = 10 };
            Assert.Equal(7, generator.GenerateRecipe(three).Count);
            // The seven parts used come off ActionsLeft, so 100 becomes 93.
            Assert.Equal(93, three.ActionsLeft);
        }

        [Fact]
        public void Check_RightMovesOnWrongRestartsLastCooksAndOnlyASuccessBringsANewRecipe()
        {
            // Play(1) plays level 2.
            Play(1);
            int next = 0, failed = 0, cooked = 0;
            Controller.NextIngredient += () => next++;
            Controller.OnPizzaFailed += () => failed++;
            Controller.OnPizzaCooked += () => cooked++;
            var recipe = Recipe;
            var parts = recipe.ToList();

            Controller.Check(parts[0]);
            // A right part moves the position to 1 and raises NextIngredient once.
            Assert.Equal((1, 1, 0), (Controller.CurrentPosition, next, failed));
            Controller.Check(Wrong(1));
            // A wrong part resets the position to 0 and raises OnPizzaFailed, not NextIngredient.
            Assert.Equal((0, 1, 1), (Controller.CurrentPosition, next, failed));
            Assert.True(Printed("(the device vibrates)"));
            Do("wait 2");
            Assert.Same(recipe, Recipe);

            // A wrong last part fails the pizza, it does not cook it.
            foreach (var part in parts.Take(parts.Count - 1))
                Controller.Check(part);
            Controller.Check(Wrong(parts.Count - 1));
            // The parts.Count - 1 right taps raise next from 1 to parts.Count.
            Assert.Equal((0, parts.Count, 2, 0), (Controller.CurrentPosition, next, failed, cooked));
            Do("wait 2");
            Assert.Same(recipe, Recipe);

            foreach (var part in parts)
                Controller.Check(part);
            // A full recipe adds parts.Count - 1 more next events, since the last tap cooks
            // instead. With 5 parts that makes 5 + 4 = 9.
            Assert.Equal((0, 2 * parts.Count - 1, 2, 1), (Controller.CurrentPosition, next, failed, cooked));
            Do("wait 2");
            Assert.NotSame(recipe, Recipe);
            Assert.Equal(0, Controller.CurrentPosition);
        }

        [Fact]
        public void PizzaManager_TakesImagesInTurnPerIngredientAndFromTheFirstAfterTheTrayIsCleared()
        {
            Open(3);
            var manager = Singleton<PizzaManager>.Instance;
            // The tray is read as sprite names in child order.
            Func<string[]> tray = () => manager.pizzaTray.GetComponentsInChildren<SpriteRenderer>().Select(s => s.sprite.name).ToArray();

            foreach (var part in new[] { Ingredient.Cheese, Ingredient.Tomato, Ingredient.Cheese, Ingredient.Cheese })
                manager.CreatePart(part);
            // Each ingredient counts its images separately. The third cheese goes back to image 1,
            // while tomato starts at its own first image.
            Assert.Equal(new[] { "cheese 1", "tomato 1", "cheese 2", "cheese 1" }, tray());

            // Clearing the tray restarts the image count for every ingredient.
            manager.DestroyParts();
            Assert.Empty(tray());
            manager.CreatePart(Ingredient.Cheese);
            manager.CreatePart(Ingredient.Cheese);
            manager.CreatePart(Ingredient.Tomato);
            Assert.Equal(new[] { "cheese 1", "cheese 2", "tomato 1" }, tray());
        }

        /// <summary>Wins level 8 (one pizza) with that many seconds of that limit left; returns the stars shown.</summary>
        private static int WinLevel8(int limit, int left)
        {
            // Zero-based level 7 is level 8.
            Play(7);
            var parts = Recipe.ToList();
            foreach (var part in parts.Take(parts.Count - 1))
                Do("tap " + part);
            // Time is added first, then frames run until timeRemained drops to left, so the final
            // tap wins with that much time still on the clock.
            Singleton<GameTimer>.Instance.AddTime(limit - 1);
            while (Singleton<GameTimer>.Instance.timeRemained > left)
                Engine.Frame();
            Do("tap " + parts.Last());
            Do("wait 2");
            Assert.True(Shows("Complete/"));
            var fill = Singleton<ScoreManager>.Instance.starsActivator.GetComponent<UnityEngine.UI.Image>().fillAmount;
            return (int)Math.Round(fill / 0.33f);
        }

        [Fact]
        public void Score_StarsFollowTheTimeLeftAndOnlyABetterResultIsSaved()
        {
            // With 5 seconds left out of 20 the win gets 1 star, and 1/3 is saved.
            Assert.Equal(1, WinLevel8(20, 5));
            Assert.Equal(1 / 3f, PlayerPrefs.GetFloat("Level7"), 3);
            Assert.Equal(3, WinLevel8(20, 12));
            Assert.Equal(1f, PlayerPrefs.GetFloat("Level7"), 3);
            // A 2-star result after a 3-star one keeps the saved 1. The same 12 seconds left
            // against a limit of 40 earns only 2 stars.
            Assert.Equal(2, WinLevel8(20, 10));
            Assert.Equal(1f, PlayerPrefs.GetFloat("Level7"), 3);
            Assert.Equal(2, WinLevel8(40, 12));
        }

        [Fact]
        public void Score_NewIngredientPopupOnlyWhenTheTenthLevelIsReachedForTheFirstTime()
        {
            // CurrentLevel 30 means level 10 was already passed, so Next goes straight to level
            // 11.
            Play(9, 30);
            Win();
            Do("tap Next");

            Assert.False(Shows("NewIngredient/"));
            Assert.Equal("Level: \"Level 11\"", Line("Level"));
        }

        [Fact]
        public void Score_NewIngredientPopupOnlyWhileALevelAddsAnIngredient()
        {
            // Level indices 89 and 90 both have 12 ingredients, since 4 + 9 = 13 is capped at 12,
            // so no popup may show. Indices 79 and 80 go from 11 to 12, so the greens popup does
            // show.
            Play(89);
            Win();
            Do("tap Next");
            Assert.False(Shows("NewIngredient/"));
            Assert.False(Printed("Exception"));
            Assert.Equal("Level: \"Level 91\"", Line("Level"));

            Play(79);
            Win();
            Do("tap Next");
            Assert.True(Shows("NewIngredient/Ingredient: Image greens"));
        }
    }
}
