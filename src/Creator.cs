using UnityEngine;

/// <summary>
/// Holds a new build object before the player until it is placed or cancelled.
/// </summary>
public class Creator : MonoBehaviour
{
    public GameObject obj;
    public ItemType objtype;
    public float distance = 5;

    int buildMode;
    float height;

    public void UpdateObj2(GameObject go, int mode)
    {
        obj = go;
        buildMode = mode;
        height = go.transform.position.y;
    }

    void Update()
    {
        if (obj != null)
        {
            Transform pltr = GameController.Instance.pltr;
            Vector3 p = pltr.position + pltr.forward * distance;
            p.y = height;
            if (buildMode > 0)
            {
                float grid = GameController.Instance.fbGridSize;
                p = new Vector3(Mathf.Round(p.x / grid) * grid, p.y, Mathf.Round(p.z / grid) * grid);
            }
            obj.transform.position = p;
        }
    }

    /// <summary>
    /// btnCreator: the object stays where it is held and one item of its type is used.
    /// </summary>
    public void Place()
    {
        GameController.Instance.ConsumeItem(objtype);
        BuildSaver.Instance.AddBuild(obj, objtype);
        obj = null;
        HideButtons();
    }

    /// <summary>
    /// btnCreatorCancel.
    /// </summary>
    public void Cancel()
    {
        Destroy(obj);
        obj = null;
        HideButtons();
    }

    void HideButtons()
    {
        GameController gc = GameController.Instance;
        gc.btnCreator.transform.localScale = Vector3.zero;
        gc.btnCreatorCancel.transform.localScale = Vector3.zero;
        gc.Slider.transform.localScale = Vector3.zero;
    }
}
