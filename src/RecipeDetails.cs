/*
 * Shows the recipe a RecipeItem selected, one line per ingredient giving its name and the backpack
 * count over the needed count. The craft button hands that recipe to GameController.CraftItem.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The selected recipe: each ingredient as have/need, and the craft button.
/// </summary>
public class RecipeDetails : MonoBehaviour
{
    public static RecipeDetails Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<RecipeDetails>();
            }
            return _instance;
        }
    }
    private static RecipeDetails _instance;
    public CraftingRecipe recipe;
    public Text text;

    public void UpdateCount()
    {
        if (recipe == null)
        {
            return;
        }
        string s = "";
        foreach (CraftingIngredient ci in recipe.ingredients)
        {
            InventoryItem have;
            // A type with no backpack stack counts as 0, so with 3 needed and none held the line
            // reads 0/3.
            int count = InventoryBackpack.Instance.itemsDictionary.TryGetValue(ci.type, out have) ? have.count : 0;
            s += ItemsSetup.Instance.itemsDictionary[ci.type].itemName + " " + count + "/" + ci.count + "\n";
        }
        text.text = s;
    }

    public void Craft()
    {
        GameController.Instance.CraftItem(recipe);
    }
}
