using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One recipe in the crafting window.
/// </summary>
public class RecipeItem : MonoBehaviour
{
    public CraftingRecipe craftingRecipe;
    public Text text;
    public Button button;

    public void ItemClick()
    {
        RecipeDetails.Instance.recipe = craftingRecipe;
        RecipeDetails.Instance.UpdateCount();
    }
}
