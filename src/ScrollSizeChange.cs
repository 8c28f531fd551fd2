using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Forces the scrollbar handle to minimum size each frame, after layout has resized it.
/// </summary>
public class ScrollSizeChange : MonoBehaviour
{
    private Scrollbar scroll;

    // Use this for initialization
    void Start()
    {
        scroll = GetComponent<Scrollbar>();
    }

    // Update is called once per frame
    void LateUpdate()
    {
        scroll.size = 0;
    }
}
