using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a hit tree's or rock's health for a moment.
/// </summary>
public class HealthBarResources : MonoBehaviour
{
    public GameObject bar;
    public Image fill;
    public float showTime = 2;

    float timer;

    public void ActivateBar(TreeController tree)
    {
        fill.fillAmount = tree.treeHealth / tree.treeHealthMax;
        bar.SetActive(true);
        timer = showTime;
    }

    void Update()
    {
        if (timer > 0)
        {
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                bar.SetActive(false);
            }
        }
    }
}
