/*
 * Serializable recipe: result, ingredient amounts, required items and list.
 */
using System;

[Serializable]
public class CraftingRecipe
{
    public ItemType result;
    public CraftingIngredient[] ingredients;
    public ItemType[] needItems;
    public RecList recList;
}
