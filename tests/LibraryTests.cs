/*
 * xUnit tests, each run in the World harness, that drive the library's object pool, singleton
 * creation, ranged and limited values, quad mesh building, draw-layer sorting, level data store,
 * animator speed states and ad manager. Setup that has to be in place before components start,
 * such as making prefabs or filling fields, is done inside Engine.Build, and its results are
 * carried out through captured locals. Outcomes are read from the objects themselves, from static
 * stores such as ObjectPool.Pool, and from the log through Printed. The tests that change the
 * current culture or Advertisement.NextResult put it back in a finally block.
 */
using System.Globalization;
using Altevel;
using Altevel.Data;
using ObjectsPool;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

namespace Tests
{
    /// <summary>Remembers where its object stood when it was enabled.</summary>
    public class Flyer : MonoBehaviour
    {
        /// <summary>
        /// Set from transform.position on each activation, so it equals a requested spawn point
        /// only when the pool moves a clone before activating it.
        /// </summary>
        public Vector3 EnabledAt;

        private void OnEnable()
        {
            EnabledAt = transform.position;
        }
    }

    public class SceneOne : MonoBehaviour
    {
    }

    /// <summary>
    /// No instance sits in any scene, so the first Instance access has to make one on a new object.
    /// </summary>
    public class LoneOne : Singleton<LoneOne>
    {
    }

    /// <summary>
    /// CreateSingleton looks up the prefab under this name in Resources; the test calls it once
    /// before the name is registered to reach the error path.
    /// </summary>
    [SingletonPrefab("PizzaBox")]
    public class BoxedOne : MonoBehaviour
    {
    }

    /// <summary>
    /// An empty prefab name is the case CreateSingleton rejects with an error and a null result.
    /// </summary>
    [SingletonPrefab("")]
    public class UnnamedOne : MonoBehaviour
    {
    }

    public class LibraryTests : World
    {
        /// <summary>
        /// The object is placed at (1, 2, 3) and its prefab captured through the local, since the
        /// lambda cannot return it; the Flyer is handed back so tests can pool either it or its
        /// GameObject.
        /// </summary>
        private static Flyer MakeFlyerPrefab()
        {
            Flyer prefab = null;
            Engine.Build(() =>
            {
                var go = new GameObject("Ball");
                go.transform.position = new Vector3(1, 2, 3);
                prefab = Engine.MakePrefab(go.AddComponent<Flyer>());
            });
            return prefab;
        }

        [Fact]
        public void PoolGrowsWhenEmptyAndTakesBackReturnedAndDisabledObjects()
        {
            var prefab = MakeFlyerPrefab().gameObject;

            // The first request on an unknown prefab fills a pool of EXPANSION_SIZE clones and
            // hands one out, leaving EXPANSION_SIZE - 1; the clone is active and stood at the
            // prefab's position when enabled.
            var first = ObjectPool.GetObject(prefab);
            Assert.True(first.activeSelf);
            Assert.NotSame(prefab, first);
            Assert.Equal(new Vector3(1, 2, 3), first.GetComponent<Flyer>().EnabledAt);
            Assert.Equal(ObjectPool.EXPANSION_SIZE - 1, ObjectPool.Pool[prefab].Count);

            var taken = new List<GameObject> { first };
            // Takes the remaining EXPANSION_SIZE - 1 clones at (5, 0, 0), which Flyer only sees if
            // the move happens before OnEnable, until the pool is empty.
            for (int i = 1; i < ObjectPool.EXPANSION_SIZE; i++)
                taken.Add(ObjectPool.GetObject(prefab, new Vector3(5, 0, 0), Quaternion.identity));
            Assert.Equal(new Vector3(5, 0, 0), taken[1].GetComponent<Flyer>().EnabledAt);
            Assert.Empty(ObjectPool.Pool[prefab]);
            // A request on the empty pool makes EXPANSION_SIZE * 4 new clones and hands one out,
            // so EXPANSION_SIZE * 4 - 1 remain; the clone handed out is new, not one already
            // taken.
            var extra = ObjectPool.GetObject(prefab);
            Assert.Equal(ObjectPool.EXPANSION_SIZE * 4 - 1, ObjectPool.Pool[prefab].Count);
            Assert.DoesNotContain(extra, taken);

            // Returning deactivates the clone and adds it back once; a second return of the same
            // clone leaves the count as it was.
            first.ReturnToPool();
            Assert.False(first.activeSelf);
            Assert.Equal(ObjectPool.EXPANSION_SIZE * 4, ObjectPool.Pool[prefab].Count);
            ObjectPool.ReturnObject(first);
            Assert.Equal(ObjectPool.EXPANSION_SIZE * 4, ObjectPool.Pool[prefab].Count);

            // Deactivating a taken clone by hand also puts it back, and as the last one in it is
            // the first out; the false argument hands it out without activating it.
            taken[1].SetActive(false);
            Assert.Equal(ObjectPool.EXPANSION_SIZE * 4 + 1, ObjectPool.Pool[prefab].Count);
            Assert.Same(taken[1], ObjectPool.GetObject(prefab, false));
            Assert.False(taken[1].activeSelf);

            // A clone destroyed while taken is not handed out again.
            UnityEngine.Object.DestroyImmediate(extra);
            // Assert.True goes through the object's bool conversion, so it passes only for a live
            // clone.
            Assert.True(ObjectPool.GetObject(prefab));
        }

        [Fact]
        public void PoolHandsOutAndTakesBackComponents()
        {
            var prefab = MakeFlyerPrefab();
            // The prefab's component is disabled so the checks below show the pool enabling the
            // clone's own copy.
            prefab.enabled = false;

            var flyer = prefab.GetFromPool();
            Assert.NotSame(prefab, flyer);
            Assert.True(flyer.enabled);
            Assert.True(flyer.gameObject.activeSelf);

            // Returning with true disables the component as well as deactivating its object; the
            // request after it gets the same clone back with the component still disabled.
            ObjectPool.ReturnComponent(flyer, true);
            Assert.False(flyer.enabled);
            Assert.False(flyer.gameObject.activeSelf);
            Assert.Same(flyer, ObjectPool.GetComponent(prefab, true, false));
            Assert.False(flyer.enabled);

            // The pool stores PoolElement components keyed by the prefab's GameObject, even when
            // what was pooled is a component.
            flyer.ReturnToPool();
            Assert.Contains(flyer.GetComponent<PoolElement>(), ObjectPool.Pool[prefab.gameObject]);
        }

        [Fact]
        public void ClearedPoolIsDroppedAndItsElementsNoLongerReturn()
        {
            var prefab = MakeFlyerPrefab().gameObject;
            // Two clones are made ahead; one is taken and one still pooled is kept for the checks
            // after clearing.
            ObjectPool.CreatePool(prefab, 2);
            var taken = ObjectPool.GetObject(prefab);
            var pooled = ObjectPool.Pool[prefab].Peek();

            // Clearing drops the dictionary entry without destroying the pooled clone, and a clone
            // returned afterwards is only deactivated.
            ObjectPool.ClearObjectPool(prefab);
            Assert.False(ObjectPool.Pool.ContainsKey(prefab));
            Assert.True(pooled.gameObject);
            taken.ReturnToPool();
            Assert.False(taken.activeSelf);

            // Toggling a clone whose pool is gone, which would otherwise send it back, must log no
            // error.
            pooled.gameObject.SetActive(true);
            pooled.gameObject.SetActive(false);
            Assert.False(Printed("Error:"));

            // The next request starts a fresh pool of EXPANSION_SIZE clones instead of reusing the
            // two from before.
            ObjectPool.GetObject(prefab);
            Assert.Equal(ObjectPool.EXPANSION_SIZE - 1, ObjectPool.Pool[prefab].Count);
        }

        [Fact]
        public void SingletonInTheSceneIsFoundAndExtrasDestroyed()
        {
            var first = new GameObject("first").AddComponent<SceneOne>();
            Assert.Same(first, SingletonUtils.CreateSingleton<SceneOne>());
            Assert.False(Printed("Error:"));

            var second = new GameObject("second");
            second.AddComponent<SceneOne>();
            second.SetActive(false);
            // The search includes inactive objects, so the extra SceneOne is found, destroyed,
            // which Assert.False sees through the bool conversion, and reported with the type's
            // full name.
            Assert.Same(first, SingletonUtils.CreateSingleton<SceneOne>());
            Assert.False(second);
            Assert.Single(UnityEngine.Object.FindObjectsOfType<SceneOne>(true));
            Assert.True(Printed("Error: There is more than one instance of Singleton type of 'Tests.SceneOne'"));
        }

        [Fact]
        public void SingletonMadeFromResourcesPrefab()
        {
            // Each failure returns null and logs its own error: an empty name first, then a name
            // not registered in Resources.
            Assert.Null(SingletonUtils.CreateSingleton<UnnamedOne>());
            Assert.True(Printed("Error: Prefab name is empty for Singleton type of 'Tests.UnnamedOne'"));
            Assert.Null(SingletonUtils.CreateSingleton<BoxedOne>());
            Assert.True(Printed("Error: Could not find Prefab 'PizzaBox' in Resources"));

            GameObject prefab = null;
            Engine.Build(() =>
            {
                prefab = Engine.MakePrefab(new GameObject("box"));
                prefab.AddComponent<BoxedOne>();
            });
            // Once registered under the attribute's name the prefab is cloned; the clone takes the
            // resource name rather than the prefab's, and later calls return that same clone.
            Engine.AddResource("PizzaBox", prefab);
            var made = SingletonUtils.CreateSingleton<BoxedOne>();
            Assert.NotNull(made);
            Assert.NotSame(prefab, made.gameObject);
            Assert.Equal("PizzaBox", made.name);
            Assert.Same(made, SingletonUtils.CreateSingleton<BoxedOne>());
        }

        [Fact]
        public void SingletonMadeOnNewObjectWhenSceneHasNone()
        {
            // With none in the scene, the first Instance makes a root object named after the type
            // with a [Singleton] prefix and logs it; later reads return the same one.
            var made = LoneOne.Instance;
            Assert.Equal("[Singleton]LoneOne", made.name);
            Assert.Contains(made.gameObject, Engine.Roots);
            Assert.True(Printed("Autocreating Singleton type of 'Tests.LoneOne'"));
            Assert.Same(made, LoneOne.Instance);
            Assert.Single(UnityEngine.Object.FindObjectsOfType<LoneOne>(true));
        }

        [Fact]
        public void RangesKeepMinBelowMax()
        {
            var range = new RangeI(2, 8);
            // Setting Min past Max clamps it to Max, 10 to 8; setting Max below Min drags Min down
            // with it, both 4.
            range.Min = 10;
            Assert.Equal(8, range.Min);
            range.Max = 4;
            Assert.Equal(4, range.Min);
            Assert.Equal(4, range.Max);
            // SetMinMax sets both at once, so 20 is not clamped against the old Max of 4 as a lone
            // Min assignment would be; the range is 30 - 20 = 10.
            range.SetMinMax(20, 30);
            Assert.Equal(20, range.Min);
            Assert.Equal(10, range.GetRange());
        }

        [Fact]
        public void LimitedValuesClampAndRaiseValueChanged()
        {
            // The starting value is clamped into the bounds: 15 becomes 10.
            var limited = new LimitedF(0, 10, 15);
            Assert.Equal(10, limited.Value);
            var seen = new List<float>();
            limited.ValueChanged += (sender, value) => seen.Add(value);
            // The event reports the stored, clamped value, so -3 arrives as 0.
            limited.Value = -3;
            limited.Value = 4;
            Assert.Equal(new[] { 0f, 4f }, seen);
            // Lowering Max below the value pulls it down to 2; for the integer type, raising Min
            // above the value pushes it up to 3.
            limited.Max = 2;
            Assert.Equal(2, limited.Value);

            var integer = new LimitedI(-5, 5, 0);
            integer.Min = 3;
            Assert.Equal(3, integer.Value);
        }

        [Fact]
        public void LimitedValuesNormalise()
        {
            var limited = new LimitedF();
            // Float normalisation is a 0 to 1 fraction: 15 in 10..20 gives 0.5, 0.25 gives 10 +
            // 0.25 * 10 = 12.5, and 3 is clamped to Max, 20.
            limited.SetMinMax(10, 20);
            limited.Value = 15;
            Assert.Equal(0.5f, limited.ValueNormalized);
            limited.ValueNormalized = 0.25f;
            Assert.Equal(12.5f, limited.Value);
            limited.ValueNormalized = 3;
            Assert.Equal(20, limited.Value);

            // The integer type works in percent: 25 of 0..50 is 50, 40 percent is 20, and
            // Normalize(1, 0, 3) gives 33 from 33.3.
            var integer = new LimitedI(0, 50, 25);
            Assert.Equal(50, integer.ValueNormalized);
            integer.ValueNormalized = 40;
            Assert.Equal(20, integer.Value);
            Assert.Equal(33, LimitedI.Normalize(1, 0, 3));
            // A zero-width range, 3 to 3, normalises to 0.
            Assert.Equal(0, LimitedF.Normalize(5, 3, 3));
        }

        [Fact]
        public void LimitedValuesCopyAndPrintWithDot()
        {
            var source = new LimitedF(0, 1.5f, 0.5f);
            var target = new LimitedF(-5, 9, 7);
            // From copies into the instance it is called on and To into its argument; both carry
            // Min, Max and Value.
            target.From(source);
            Assert.Equal(new[] { 0, 1.5f, 0.5f }, new[] { target.Min, target.Max, target.Value });
            var other = new LimitedI(-10, 20, 15);
            new LimitedI(-1, 3, 2).To(other);
            Assert.Equal(new[] { -1, 3, 2 }, new[] { other.Min, other.Max, other.Value });

            var culture = CultureInfo.CurrentCulture;
            try
            {
                // de-DE writes decimals with a comma, so the dots expected here show ToString
                // formats without the current culture; the culture is restored so later tests are
                // unaffected.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                Assert.Equal("{\"Min\":0,\"Max\":1.5,\"Value\":0.5}", source.ToString());
                Assert.Equal("{\"Min\":0.25,\"Max\":2.5}", new RangeF(0.25f, 2.5f).ToString());
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void BoundsInOrderAreKeptWhenGivenOrCopied()
        {
            // A value above Max is stored as Max: 25 becomes 20.
            var limited = new LimitedF(10, 20, 25);
            Assert.Equal(new[] { 10f, 20f, 20f }, new[] { limited.Min, limited.Max, limited.Value });
            var integer = new LimitedI(1, 3, 2);
            Assert.Equal(new[] { 1, 3, 2 }, new[] { integer.Min, integer.Max, integer.Value });

            var target = new RangeI(0, 1);
            // Copying 5..9 into 0..1 must not clamp the new Min against the old Max of 1, as
            // setting Min before Max would.
            target.From(new RangeI(5, 9));
            Assert.Equal(new[] { 5, 9 }, new[] { target.Min, target.Max });
            var other = new RangeF(0, 1);
            new RangeF(5, 9).To(other);
            Assert.Equal(new[] { 5f, 9f }, new[] { other.Min, other.Max });
        }

        [Fact]
        public void MeshBuilderBuildsAnchoredQuad()
        {
            // Expected for size 2 by 4: corners span x 0 to 2 and y -2 to 2, the uv reach 0.5 and
            // 1 as the third argument gives, with u falling from 0.5 to 0 along the bottom edge,
            // and the two triangles share the diagonal from corner 0 to corner 2.
            var mesh = MeshBuilder.BuildQuad(new Vector2(2, 4), new Vector2(1, 0), new Vector2(0.5f, 1));
            Assert.Equal(new[] { new Vector3(0, -2, 0), new Vector3(2, -2, 0), new Vector3(2, 2, 0), new Vector3(0, 2, 0) }, mesh.vertices);
            Assert.Equal(new[] { new Vector2(0.5f, 1), new Vector2(0, 1), Vector2.zero, new Vector2(0.5f, 0) }, mesh.uv);
            Assert.Equal(new[] { 0, 1, 2, 0, 2, 3 }, mesh.triangles);
        }

        [Fact]
        public void DrawLayerSorterAppliesSortingInAwake()
        {
            SpriteRenderer sprite = null;
            DrawLayerSorter sorter = null;
            Engine.Build(() =>
            {
                var go = new GameObject("sprite");
                sprite = go.AddComponent<SpriteRenderer>();
                sorter = go.AddComponent<DrawLayerSorter>();
                // Values set inside Build are in place when the sorter starts, and the checks
                // below expect them on the sprite's renderer.
                sorter.SortingLayerID = 3;
                sorter.SortingOrder = 7;
            });
            Assert.Same(sprite, sorter.DrawRenderer);
            // A single renderer shows the sorter used the SpriteRenderer already there instead of
            // adding one.
            Assert.Single(sorter.GetComponents<Renderer>());
            Assert.Equal(3, sprite.sortingLayerID);
            Assert.Equal(7, sprite.sortingOrder);
        }

        [Fact]
        public void LevelDataTransfererStoresValuesByKey()
        {
            // The store is static and outlives tests, so it is emptied first and again at the end.
            LevelDataTransferer.Clear();
            LevelDataTransferer.Add("level", 3);
            // A second Add on the same key replaces the value; a missing key reads as null rather
            // than throwing.
            LevelDataTransferer.Add("level", 4);
            LevelDataTransferer.Add("mode", "hard");
            Assert.Equal(4, LevelDataTransferer.GetValueByKey("level"));
            Assert.Null(LevelDataTransferer.GetValueByKey("missing"));

            LevelDataTransferer.Remove("level");
            // Removing a key that is not there is ignored.
            LevelDataTransferer.Remove("missing");
            Assert.Null(LevelDataTransferer.GetValueByKey("level"));
            Assert.Equal("hard", LevelDataTransferer.GetValueByKey("mode"));
            LevelDataTransferer.Clear();
            Assert.Null(LevelDataTransferer.GetValueByKey("mode"));
        }

        [Fact]
        public void AnimatorStatesPickRandomSpeeds()
        {
            var letters = new GameObject("letters").AddComponent<Animator>();
            letters.Behaviours.Add(new LettersTickAC());
            var board = new GameObject("board").AddComponent<Animator>();
            board.Behaviours.Add(new BoardMoveACspeed());
            var letterSpeeds = new HashSet<float>();
            var boardSpeeds = new HashSet<float>();
            // Fifty rounds; Move alternates so every SetBool changes the parameter. Each speed
            // must fall in its state's range, and more than one distinct value shows it is drawn
            // rather than fixed.
            for (int i = 0; i < 50; i++)
            {
                letters.SetTrigger("Tick");
                letterSpeeds.Add(letters.speed);
                board.SetBool("Move", i % 2 == 0);
                boardSpeeds.Add(board.speed);
            }
            Assert.All(letterSpeeds, speed => Assert.InRange(speed, 0.5f, 1f));
            Assert.All(boardSpeeds, speed => Assert.InRange(speed, 0.7f, 1f));
            Assert.True(letterSpeeds.Count > 1);
            Assert.True(boardSpeeds.Count > 1);
        }

        /// <summary>
        /// One object holds the manager, a Unity provider with an Android app id, and a
        /// CbAdProvider at the given priority; the Unity provider comes back through the out
        /// parameter for event checks.
        /// </summary>
        private AdManager BuildAds(int cbPriority, out UnityAdProvider unity)
        {
            AdManager manager = null;
            UnityAdProvider made = null;
            Engine.Build(() =>
            {
                var go = new GameObject("Ads");
                manager = go.AddComponent<AdManager>();
                made = go.AddComponent<UnityAdProvider>();
                made.AppIdAndroid = "unity-game";
                go.AddComponent<CbAdProvider>().SetPriority(cbPriority);
            });
            unity = made;
            return manager;
        }

        [Fact]
        public void AdManagerShowsByNetworkAndPassesOverProvidersWithoutAds()
        {
            UnityAdProvider unity;
            var manager = BuildAds(5, out unity);
            Assert.True(manager.HasAd(TypeOfAd.Interstitial));

            // Asking for a network that is not built in fails with a warning, and no ad plays.
            Assert.False(manager.ShowAd(TypeOfAd.Interstitial, TypeOfAdNetwork.Chartboost, "cb", false));
            Assert.True(Printed("Warning: 'Chartboost' network is not built in"));
            Assert.False(Printed("[ad]"));

            Assert.True(manager.ShowAd(TypeOfAd.Interstitial, TypeOfAdNetwork.UnityAds, "unity", false));
            // Rewarded on Any plays through Unity even though CbAdProvider was given priority 5,
            // so a provider without ads is passed over; interstitials use defaultZone and rewarded
            // ads rewardedVideoZone.
            Assert.True(manager.ShowAd(TypeOfAd.Rewarded, TypeOfAdNetwork.Any, "any", false));
            Assert.Equal(new[] { "[ad] defaultZone plays", "[ad] rewardedVideoZone plays" }, Engine.Printed.Where(l => l.StartsWith("[ad]")));
        }

        [Fact]
        public void AdManagerTriesHigherPriorityFirst()
        {
            AdManager manager = null;
            UnityAdProvider low = null, high = null;
            Engine.Build(() =>
            {
                var go = new GameObject("Ads");
                manager = go.AddComponent<AdManager>();
                low = go.AddComponent<UnityAdProvider>();
                low.AppIdAndroid = "unity-game";
                low.SetPriority(1);
                high = go.AddComponent<UnityAdProvider>();
                high.AppIdAndroid = "unity-game";
                high.SetPriority(2);
            });
            var began = new List<IAdProvider>();
            low.AdBegan += (provider, type) => began.Add(provider);
            high.AdBegan += (provider, type) => began.Add(provider);

            // Only the priority-2 provider begins an ad: providers are tried from the highest
            // priority, and the first that shows ends the search.
            Assert.True(manager.ShowAd(TypeOfAd.Interstitial, TypeOfAdNetwork.Any, "t", false));
            Assert.Equal(new IAdProvider[] { high }, began);
        }

        [Fact]
        public void AdManagerKeepsThePauseBetweenAds()
        {
            UnityAdProvider unity;
            var manager = BuildAds(0, out unity);
            // Timeline with a 1 s pause: interstitial a at 0; at 0.5 s b is refused, while a
            // rewarded ad and an interstitial passed false both play; at 1.4 s d is refused
            // although 1.4 s have passed since a, so the pause restarted at 0.5 s; at 1.6 s, 1.1 s
            // later, e plays.
            manager.InterstitialRelaxTime = 1;

            Assert.True(manager.ShowAd(TypeOfAd.Interstitial, TypeOfAdNetwork.Any, "a", true));
            Engine.Run(0.5f);
            Assert.False(manager.ShowAd(TypeOfAd.Interstitial, TypeOfAdNetwork.Any, "b", true));
            Assert.True(manager.ShowAd(TypeOfAd.Rewarded, TypeOfAdNetwork.Any, "r", true));
            Assert.True(manager.ShowAd(TypeOfAd.Interstitial, TypeOfAdNetwork.Any, "c", false));
            Engine.Run(0.9f);
            Assert.False(manager.ShowAd(TypeOfAd.Interstitial, TypeOfAdNetwork.Any, "d", true));
            Engine.Run(0.2f);
            Assert.True(manager.ShowAd(TypeOfAd.Interstitial, TypeOfAdNetwork.Any, "e", true));
        }

        [Fact]
        public void AdManagerRaisesRewardedCompletedWhenTheAdFinishes()
        {
            UnityAdProvider unity;
            var manager = BuildAds(0, out unity);
            var rewards = new List<(IAdProvider, int, string)>();
            manager.RewardedCompleted += (provider, amount, name) => rewards.Add((provider, amount, name));

            // The reward is raised only after a frame passes, carrying the provider, an amount of
            // 0 and the name UnityRewarded.
            Assert.True(manager.ShowAd(TypeOfAd.Rewarded, TypeOfAdNetwork.UnityAds, "continue", false));
            Assert.Empty(rewards);
            Engine.Frame();
            Assert.Equal(new[] { ((IAdProvider)unity, 0, "UnityRewarded") }, rewards);

            try
            {
                // A skipped ad brings no reward; the static result is set back to Finished so
                // other tests see finished ads.
                Advertisement.NextResult = ShowResult.Skipped;
                Assert.True(manager.ShowAd(TypeOfAd.Rewarded, TypeOfAdNetwork.UnityAds, "continue", false));
                Engine.Frame();
                Assert.Single(rewards);
            }
            finally
            {
                Advertisement.NextResult = ShowResult.Finished;
            }
        }
    }
}
