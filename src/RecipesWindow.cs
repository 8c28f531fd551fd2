/*
 * Builds the crafting recipe list as a grid of RecipeItem buttons and tints each button by whether
 * the backpack holds what its recipe needs. OnEnable and changeReclist both clear the grid. Once
 * Start has run, they collect one category of recipes from ItemsSetup, sort them by result item
 * name, instantiate one prefab per recipe, select the first and call UpdateAvailability.
 * UpdateButtonsHighlights lights each category button that has at least one craftable recipe,
 * using btnsHighlights in the same order as buttonNames.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class RecipesWindow : MonoBehaviour {

    /// <summary>
    /// Finds the window in the scene on first access and caches it; it stays null if no
    /// RecipesWindow exists.
    /// </summary>
    public static RecipesWindow Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<RecipesWindow>();
            }
            return _instance;
        }
    }    
    private static RecipesWindow _instance;
    public GameObject recipeItemPrefab;
    public Transform recipesGridTrf;
    public List<RecipeItem> recipeItems;
    public Color activeColor = Color.white;
    public Color inactiveColor = Color.gray;
    /// <summary>
    /// Set once Start has run; the recipe list is only built after that.
    /// </summary>
    bool isStarted;
    bool isInitialized;
    public Sprite ActiveSprite;
    public Sprite inActiveSprite;
    public PlayerData pdata;
    public Image[] btnsHighlights;
    public string[] buttonNames;

    void Start () {
        isStarted = true;
    }
    /// <summary>
    /// Destroys every RecipeItem under the transform, nested ones included. Destroy takes effect at
    /// the end of the frame, so the old items stay in the hierarchy until then.
    /// </summary>
    public void DeleteChildrens(Transform tr)
    {
        RecipeItem[] ri = tr.GetComponentsInChildren<RecipeItem>();
        for (int i = 0; i < ri.Length; i++) 
        {
            Destroy(ri[i].gameObject);
        }
    }

    void OnEnable () {

        DeleteChildrens(recipesGridTrf);
        // Unity calls OnEnable before Start, so the first time the window is enabled the grid is
        // only cleared; later enables rebuild it.
        if (!isInitialized && isStarted)
        {
            recipeItems = new List<RecipeItem>();

            List<CraftingRecipe> lrec = new List<CraftingRecipe>();
            foreach (CraftingRecipe el in ItemsSetup.Instance.recipes)
            {
                // Keeps only recipes in the same category as the player's current recList.
                if (el.recList == GameController.Instance.playerData.recList)
                {
                    lrec.Add(el);
                }
            }
            // Every recipe result must have an entry in itemsDictionary, because the sort key
            // looks it up directly.
            lrec = lrec.OrderBy(q => ItemsSetup.Instance.itemsDictionary[q.result].itemName).ToList(); //Сортируем наш список по имени предмета

            for (int i = 0; i < lrec.Count; i++)
            {
                RecipeItem prefab = Instantiate(recipeItemPrefab).GetComponent<RecipeItem>();
                prefab.craftingRecipe = lrec[i];
                // Passing false keeps the prefab's local values instead of its world position, so
                // the grid's layout places it.
                prefab.transform.SetParent(recipesGridTrf, false);

                prefab.text.text = ItemsSetup.Instance.itemsDictionary[lrec[i].result].itemName;
                // For a result named Axe, the object's name becomes Axe followed by its previous
                // name, which makes instances identifiable in the hierarchy.
                prefab.name = prefab.text.text + prefab.name; //Призваничиваем их

                recipeItems.Add(prefab); //Добавляем в список рецептов
            }
        }

        // Clicking the first item, which comes first alphabetically after sorting, shows a recipe
        // right away; an empty list selects nothing.
        if (recipeItems != null && recipeItems.Count > 0) { recipeItems.First().ItemClick(); }

        // Passing true also refreshes the category button highlights.
        UpdateAvailability(true);
    }
    /// <summary>
    /// Same rebuild as OnEnable, but the category comes from a string compared with the name of
    /// each recipe's recList, so it must match that name exactly.
    /// </summary>
    public void changeReclist(string recipetype)
    {
        DeleteChildrens(recipesGridTrf);
        if (!isInitialized && isStarted)
        {
            recipeItems = new List<RecipeItem>();

            List<CraftingRecipe> lrec = new List<CraftingRecipe>();
            foreach (CraftingRecipe el in ItemsSetup.Instance.recipes)
            {
                if (el.recList.ToString() == recipetype)
                {
                    lrec.Add(el);
                }
            }
            lrec = lrec.OrderBy(q => ItemsSetup.Instance.itemsDictionary[q.result].itemName).ToList(); //Сортируем наш список по имени предмета

            for (int i = 0; i < lrec.Count; i++)
            {
                RecipeItem prefab = Instantiate(recipeItemPrefab).GetComponent<RecipeItem>();
                prefab.craftingRecipe = lrec[i];
                prefab.transform.SetParent(recipesGridTrf, false);

                prefab.text.text = ItemsSetup.Instance.itemsDictionary[lrec[i].result].itemName;
                prefab.name = prefab.text.text + prefab.name; //Призваничиваем их

                recipeItems.Add(prefab); //Добавляем в список рецептов
            }
        }

        if (recipeItems != null && recipeItems.Count > 0) { recipeItems.First().ItemClick(); }

        // Passing false skips the category button highlights.
        UpdateAvailability(false);
    }

    /// <summary>
    /// A recipe is active only if every ingredient is in the backpack with at least the required
    /// count and every needItems type is present at any count. For example, needing 3 Wood with 2
    /// in the backpack makes it inactive, and the needItems check is then skipped.
    /// </summary>
    public void UpdateAvailability(bool allReclist = true)
    {
        foreach (RecipeItem el in recipeItems)
        {
            bool active = true; 
            foreach (CraftingIngredient ci in el.craftingRecipe.ingredients)
            {
                if (!InventoryBackpack.Instance.itemsDictionary.ContainsKey(ci.type) || ci.count > InventoryBackpack.Instance.itemsDictionary[ci.type].count)
                {
                    active = false;
                    break;
                }
            }

            if (active)
            {
                foreach (ItemType it in el.craftingRecipe.needItems)
                {
                    if (!InventoryBackpack.Instance.itemsDictionary.ContainsKey(it))
                    {
                        active = false;
                        break;
                    }
                }
            }
            
            var colors = el.button.colors;

            Image img = el.GetComponent<Image>();
            Sprite spr = img.sprite;

            // Normal and highlighted colors match, so hovering doesn't hide whether the recipe can
            // be crafted.
            colors.normalColor = active ? activeColor : inactiveColor;
            colors.highlightedColor = colors.normalColor;
            el.button.colors = colors;
        }

        if(allReclist) UpdateButtonsHighlights();
    }

    /// <summary>
    /// A button lights when any recipe of its category is craftable. boolArray[j] is set true and
    /// tested for each matching recipe. A failed test drops it back to false, so the next recipe of
    /// that category gets tested; once one passes, later recipes of that category are skipped.
    /// </summary>
    public void UpdateButtonsHighlights()
    {
        bool[] boolArray = new bool[buttonNames.Length];
        CraftingRecipe[] allRecipes = ItemsSetup.Instance.recipes;

        for (int i = 0; i < allRecipes.Length; i++)
        {
            for (int j = 0; j < buttonNames.Length; j++)
            {
                if (allRecipes[i].recList.ToString() == buttonNames[j] && !boolArray[j])
                {
                    boolArray[j] = true;
                    foreach (CraftingIngredient ci in allRecipes[i].ingredients)
                    {
                        if (!InventoryBackpack.Instance.itemsDictionary.ContainsKey(ci.type) || ci.count > InventoryBackpack.Instance.itemsDictionary[ci.type].count)
                        {
                            boolArray[j] = false;
                            break;
                        }
                    }
                    if (boolArray[j])
                    {
                        foreach (ItemType it in allRecipes[i].needItems)
                        {
                            if (!InventoryBackpack.Instance.itemsDictionary.ContainsKey(it))
                            {
                                boolArray[j] = false;
                                break;
                            }
                        }
                    }
                    // The search over buttons stops at the first button this recipe was tested
                    // for.
                    break;
                }
            }
        }
        for (int i = 0; i < boolArray.Length; i++)
        {
            // btnsHighlights needs at least as many entries as buttonNames, matched by index.
            btnsHighlights[i].enabled = boolArray[i];
        }
    }
}
