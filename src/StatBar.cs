/*
 * Draws a stat as a filled Image from pcur/pmax and can label it. The fill is recomputed every
 * frame, so direct writes to pcur also show.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatBar : MonoBehaviour {

    public int pcur;
    public int pmax;

    public GameObject BarIndicator;
    public GameObject BarBack;

    public Image indicatorImage;
    public Color barColor = Color.white;
    public bool isCurrentAndMax;
    public Text textIndicator;

    private float dx;

    private void Awake()
    {
        indicatorImage = BarIndicator.GetComponent<Image>();
        indicatorImage.color = barColor;
    }


    /// <summary>
    /// Clamps the value into 0..pmax before drawing; with pmax 120, SetCurrent(150) stores 120 and
    /// fills the bar.
    /// </summary>
    public void SetCurrent(int a)
    {
        if (a < 0) { pcur = 0; }
        else if (a > pmax) { pcur = pmax; }
        else pcur = a;

        dx = (float)pcur / (float)pmax;

        if (dx > 1) { dx = 1; }
        else if (dx < 0) { dx = 0; }

        indicatorImage.fillAmount = dx;
    }

    /// <summary>
    /// Zero or negative values are ignored and the old maximum is kept.
    /// </summary>
    public void SetMax(int a)
    {
        if (a > 0) { pmax = a; }
    }

    private void Update ()
    {
        dx = (float)pcur / (float)pmax;

        if (dx > 1) { dx = 1; }
        else if (dx < 0) { dx = 0; }

        indicatorImage.fillAmount = dx;

        if (textIndicator != null && textIndicator.gameObject.activeInHierarchy)
        {
            if (isCurrentAndMax)
            {
                textIndicator.text = string.Format("{0}/{1}" , pcur, pmax);
            }
            else
            {
                // Percentage label; for example, pcur 30 of 120 shows 25.
                textIndicator.text = (Mathf.Round(dx * 100)).ToString();
            }
        }
    }
}
