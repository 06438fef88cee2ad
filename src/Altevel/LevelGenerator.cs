/*
 * Turns a level number into a LevelData plan (ingredient set, action budget, recipe count and time
 * limit), then spends that budget one recipe at a time. Awake must run first. It fills imageCounts
 * from the child PizzaPart objects, which every size limit reads. It also builds the resultActions
 * and ResultTime curves, which GenerateLevel samples at the level's fraction of the whole game.
 * GenerateRecipe then updates the same LevelData on each call: PizzaNumber and PreviousSize pair
 * up recipe sizes, and ActionsLeft tracks what the level can still spend.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Altevel
{
    public class LevelGenerator : Singleton<LevelGenerator>
    {
        /// <summary>
        /// Every Ingredient value, in the order Enum.GetValues returns them (by underlying value).
        /// A level's ingredient set is always a prefix of this array.
        /// </summary>
        protected static readonly Ingredient[] Ingredients;

        [SerializeField]
        private int timeSinPeriod = 5;

        /// <summary>
        /// Multiplier on the time limit for levels above 90; a limit of 50 becomes 60.
        /// </summary>
        [SerializeField]
        private float hardLevelBonusTimeScale = 1.2f;

        [Header("Time"), SerializeField]
        private float timeSinAmplitude;

        [SerializeField]
        private AnimationCurve OneActionTimeCurve;
        /// <summary>
        /// Time per action, by level fraction. It starts as the inspector curve and gains one key
        /// per level in CreateCurve.
        /// </summary>
        [SerializeField]
        private AnimationCurve ResultTime;

        /// <summary>
        /// Period, in levels, of the wave added to the action count. With an amplitude of 20 the
        /// wave adds 0 to 20 actions.
        /// </summary>
        [Header("Actions count"), SerializeField]
        private int actionsPeriod = 10; 
        [SerializeField]
        private int actionsAmplitude = 20;
        [SerializeField]
        private AnimationCurve ActionsNumberCurve;
        [SerializeField]
        private AnimationCurve resultActions;

        [Header("Recipes on lvl variation"), SerializeField]
        private int recipesCountPeriod = 7;
        /// <summary>
        /// Divides the gap between the average and the minimum recipe count before the wave scales
        /// it.
        /// </summary>
        [SerializeField]
        private float supressionDegree = 5;

        /// <summary>
        /// Spread, plus or minus, around the average recipe size on even-numbered pizzas.
        /// </summary>
        [SerializeField]
        private int dispertionOnLvl = 1;


        public List<PizzaPart> Parts = new List<PizzaPart>();
        /// <summary>
        /// Gains a key of (level fraction, recipe count before the clamp) on each GenerateLevel
        /// call.
        /// </summary>
        public AnimationCurve Delta;

        /// <summary>
        /// Maps each ingredient to its sprite count. Summed over a set, this gives the largest
        /// recipe size, and a count above 1 lets the ingredient appear twice.
        /// </summary>
        private readonly Dictionary<Ingredient, int> imageCounts = new Dictionary<Ingredient, int>();
        /// <summary>
        /// Number of ingredients in play for levels 0 to 9; one more is added every ten levels.
        /// </summary>
        public int MinIngredientsSet = 4;

        static LevelGenerator()
        {
            var ingrs = Enum.GetValues(typeof(Ingredient));
            Ingredients = new Ingredient[ingrs.Length];
            for (int i = 0; i < ingrs.Length; i++)
            {
                Ingredients[i] = (Ingredient) ingrs.GetValue(i);
            }
        }

        public static Ingredient GetIngredient(int index)
        {
            return Ingredients[index];
        }

        /// <summary>
        /// Level 25 of 105, traced: percent ≈ 0.238 and the set has 4 + 2 = 6 ingredients. With 40
        /// actions and a max count of 12, minCount is 4 and averageCount is 13. recCount is 9/5 =
        /// 1.8, and 1 + sin(2π·4/7) ≈ 0.566 scales it to about 1.02. The bonus is round(25/33) = 1,
        /// so the level gets 6 recipes.
        /// </summary>
        public LevelData GenerateLevel(int levelNumber)
        {
            var levelData = new LevelData();
            levelData.Level = levelNumber;
            float percent = levelNumber / (float)Singleton<PlayerProgress>.Instance.LevelsCount;

            int setBonusInd = Mathf.FloorToInt(levelNumber / 10f);
            int setCount = MinIngredientsSet + setBonusInd;

            if (setCount > Ingredients.Length)
            {
                setCount = Ingredients.Length;
            }

            levelData.Ingredients = new Ingredient[setCount];

            for (int i = 0; i < setCount; i++)
            {
                levelData.Ingredients[i] = Ingredients[i];
            }

            levelData.TotalActions = levelData.ActionsLeft = Mathf.CeilToInt(resultActions.Evaluate(percent));

            // Fewest recipes that can use every action when each recipe has its largest possible
            // size.
            int minCount = Mathf.CeilToInt((float)levelData.TotalActions / GetMaxCount(levelData.Ingredients));

            var averageCount = (int)(levelData.TotalActions / 3f);
            float recCount = (averageCount - minCount) / supressionDegree;

            // The factor 1 + sin runs from 0 to 2 and repeats every recipesCountPeriod levels, so
            // the extra recipes range from none to twice the base amount.
            recCount *= 1 + Mathf.Sin(2*Mathf.PI * (levelNumber%recipesCountPeriod) / recipesCountPeriod);

            int bonusCount = Mathf.RoundToInt(levelNumber / 33.0f);
            if (levelNumber == 0)
                bonusCount += 2;

            levelData.RecipesCount = minCount + Mathf.RoundToInt(recCount) + bonusCount;
            // Recorded before the clamp below, so the curve can hold counts under minCount.
            Delta.AddKey(percent,levelData.RecipesCount);

            // recCount is negative when averageCount is below minCount, which can pull the total
            // under the minimum.
            if (levelData.RecipesCount < minCount)
                levelData.RecipesCount = minCount;

            // ResultTime gives time per action, so the limit grows with the action count.
            levelData.TimeForLevel = Mathf.CeilToInt(ResultTime.Evaluate(percent) * levelData.TotalActions);
            
            if (levelNumber > 90)
            {
                levelData.IsHardLevel = true;
                levelData.TimeForLevel = Mathf.CeilToInt(levelData.TimeForLevel*hardLevelBonusTimeScale);
            }

            return levelData;
        }

        public List<Ingredient> GenerateRecipe(LevelData data)
        {
            // Integer division; 40 actions over 6 recipes gives 6.
            int averageSize = data.TotalActions / data.RecipesCount;

            int size;

            // Range's int upper bound is exclusive, so the +1 makes the spread symmetric. With
            // average 6 and spread 1, this draws 5, 6 or 7.
            if( data.PizzaNumber % 2 == 0 )
            {
                size = averageSize + UnityEngine.Random.Range( -dispertionOnLvl, dispertionOnLvl + 1 );
                data.PreviousSize = size;
            }
            else
            {
                // Mirrors the previous pizza around the average, so each pair averages
                // averageSize; a 7 before gives 5 now.
                size = 2 * averageSize - data.PreviousSize;
            }

            if (size >= data.ActionsLeft)
            {
                size = data.ActionsLeft;
            }

            // Applied after the ActionsLeft cap, so the lower bound of 3 holds even when fewer
            // actions remain.
            size = Mathf.Clamp(size, 3, GetMaxCount( data.Ingredients ) );

            data.PizzaNumber++;
            data.ActionsLeft -= size;

            var recipe = new Ingredient[size];
            var ingrs = new List<Ingredient>(data.Ingredients);
            var doubles = new List<Ingredient>();

            // The set's first ingredient always leads the recipe and never enters doubles, so it
            // appears only once.
            recipe[0] = ingrs[0];
            ingrs.RemoveAt(0);

            int index = 1;
            // Distinct picks stop at the smaller of the recipe size and the set size. A size of 8
            // with 6 ingredients gives 6 distinct slots and leaves 2 for repeats.
            int maxIndex = ingrs.Count + 1;
            if (size < maxIndex)
                maxIndex = size;

            System.Random rnd = new System.Random();

            for (; index < maxIndex; index++)
            {
                int r = rnd.Next(0, ingrs.Count);
                var ingr = ingrs[r];
                recipe[index] = ingr;
                ingrs.RemoveAt(r);
                // Each multi-sprite ingredient enters doubles once and leaves it when used, so no
                // ingredient appears more than twice. PizzaManager gives the second copy a
                // different sprite.
                if (imageCounts[ingr] > 1)
                {
                    doubles.Add(ingr);
                }
            }

            // Repeats fill the rest of the recipe and never sit next to the same ingredient. The
            // recipe ends early, and gives back the unused actions, once no such repeat is left.
            while (index < size && doubles.Any(ingredient => ingredient != recipe[index - 1]))
            {
                int r = rnd.Next(0, doubles.Count);
                var ingr = doubles[r];
                if (recipe[index - 1] != ingr)
                {
                    recipe[index] = ingr;
                    doubles.RemoveAt(r);
                    index++;
                }
            }
            data.ActionsLeft += size - index;
            return recipe.Take(index).ToList();
        }

        /// <summary>
        /// Two child parts with the same type make Add throw.
        /// </summary>
        protected void Awake()
        {
            Parts = GetComponentsInChildren<PizzaPart>(true).ToList();
            foreach (var part in Parts)
            {
                imageCounts.Add(part.type, part.images.Length);
            }

            CreateCurve();
        }

        private void CreateCurve()
        {
            int levelCount = Singleton<PlayerProgress>.Instance.LevelsCount;

            for (int i = 0; i < levelCount; i++)
            {
                float position = (float)i / levelCount;
                // position·levelCount equals i, so the period is counted in levels. sin + 1 runs
                // from 0 to 2 and is halved, so the wave adds 0 to the full amplitude, and half of
                // it at level 0.
                float sin = Mathf.Sin(2 * Mathf.PI * position * levelCount / timeSinPeriod) + 1;
                float time = OneActionTimeCurve.Evaluate(position) + timeSinAmplitude * sin * 0.5f;

                ResultTime.AddKey(position, time);

                sin = Mathf.Sin(2 * Mathf.PI * position * levelCount / actionsPeriod) + 1;
                float actions = ActionsNumberCurve.Evaluate(position) + actionsAmplitude * sin * 0.5f;

                resultActions.AddKey(position, actions);
            }
        }

        /// <summary>
        /// Largest recipe a set allows: one slot per sprite of each ingredient. An ingredient with
        /// no PizzaPart child makes the lookup throw.
        /// </summary>
        public int GetMaxCount(Ingredient[] ingrs)
        {
            return ingrs.Sum(ing => imageCounts[ing]);
        }
    }

    public class LevelData
    {
        public int Level;
        public Ingredient[] Ingredients = new Ingredient[0];
        public int RecipesCount = 10;
        public int TotalActions = 100;
        public int ActionsLeft = 100;
        public int TimeForLevel;
        /// <summary>
        /// Size drawn by the last even-numbered pizza; only odd-numbered pizzas read it.
        /// </summary>
        public int PreviousSize;
        public int PizzaNumber;
        public bool IsHardLevel;
    }
}
