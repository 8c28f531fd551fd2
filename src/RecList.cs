/// <summary>
/// Recipe lists; the member names are the tab names in RecipesWindow.buttonNames.
/// </summary>
public enum RecList
{
    Survival,
    Building
}
