/*
 * Holds the current pizza's recipe and draws it on a vertical grid board. GenerateRecipe takes the
 * next recipe from LevelGenerator, and CheckRecipe compares a placed ingredient with the recipe
 * slot at that position. ShowRecipe sizes the cells to the sprite's shape and fills the first
 * Recipe.Count children. ClearRecipe hides the children and empties the list; it needs ShowRecipe
 * to have run first, because ShowRecipe caches the children.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Altevel
{
    public class RecipeManager : Singleton<RecipeManager>
    {
        public GridLayoutGroup RecipeBoard;

        public float boardHeight;
        public float cellHeight;

        public Vector2 SpriteSize = new Vector2(181, 141);
        public float MinWidth = 0.85f;

        public RecipePart[] RecipeParts;

        public List<Ingredient> Recipe
        {
            get;
            private set;
        }

        public float ingrCount
        {
            get;
            private set;
        }

        private List<Transform> children;

        public void GenerateRecipe(LevelData levelData)
        {
            Recipe = Singleton<LevelGenerator>.Instance.GenerateRecipe(levelData);
        }

        public bool CheckRecipe( Ingredient type, int position )
        {
            // position must be inside the recipe, or the list index throws.
            return Recipe[position] == type;
        }

        public void ShowRecipe()
        {
            // 181 / 141 ≈ 1.284, width per unit of height.
            float spriteRatio = SpriteSize.x / SpriteSize.y;

            RectTransform rt = RecipeBoard.GetComponent<RectTransform>();

            float ingHeight = rt.rect.height / Recipe.Count;

            float ingWidth = rt.rect.width;

            float ratio = ingWidth / ingHeight;

            // Applies when slots are wider than the sprite. A 200×600 board with 4 items gives
            // 150-high slots and min ≈ 132.4, so the cells become 192.6×150.
            if( ratio > spriteRatio )
            {
                float min = MinWidth*ingWidth/spriteRatio;
                if( ingHeight < min )
                {
                    // The same board with 8 items gives 75-high slots, under the minimum, so the
                    // cells become 170×132.4.
                    ingWidth *= MinWidth;
                    ingHeight = ingWidth / spriteRatio;
                }
                else
                {
                    ingWidth = ingHeight*spriteRatio;
                }
            }
            else
            {
                ingHeight = ingWidth / spriteRatio;
            }

            // Leftover height shared between the cells. It is negative when the cells are taller
            // than their slots, so they overlap; for example, (600 − 8·132.4)/7 ≈ −65.6.
            float space = (rt.rect.height - ingHeight*Recipe.Count) / (Recipe.Count - 1);

            RecipeBoard.cellSize = new Vector2( ingWidth , ingHeight );
            RecipeBoard.spacing = new Vector2( 0, space );

            // Cached once; children added to the board later are not in this list.
            if (children == null)
            {
                children = new List<Transform>();
                foreach (Transform tr in RecipeBoard.transform)
                {
                    children.Add(tr);
                }
            }


            // Children past the recipe length are hidden, and recipe items past the child count
            // are not drawn. A type with no RecipePart makes First throw.
            for (int i = 0; i < RecipeBoard.transform.childCount; i++)
            {
                if (i < Recipe.Count)
                {
                    children[i].GetComponent<Image>().sprite = RecipeParts.First( x => x.type == Recipe[i] ).image;
                    children[i].gameObject.SetActive(true);
                }
                else
                {
                    children[i].gameObject.SetActive(false);
                }
            }
        }

        public void ClearRecipe()
        {
            foreach (var child in children)
            {
                child.gameObject.SetActive( false );
            }
            Recipe.Clear();
        }
    }

    public class RecipePart : MonoBehaviour
    {
        public Ingredient type;

        public Sprite image;
    }
}
