/*
 * Runs a periodic autosave. While isSaving is set, every timeToSave seconds it saves items through
 * GameController and builds through BuildSaver, and it starts the Save coroutine, which steps a
 * progress fill toward full.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Saver : MonoBehaviour
{
    /// <summary>
    /// Finds an existing Saver or, if the scene has none, creates an AutoSaver GameObject carrying
    /// one.
    /// </summary>
    public static Saver Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<Saver>();
                if (_instance == null)
                {
                    GameObject lo = new GameObject("AutoSaver");
                    _instance = lo.AddComponent<Saver>();
                }
            }
            return _instance;
        }
    }
    private static Saver _instance;

    public float timeToSave = 180f;
    public float timeNeedToLoad = 1f;
    public bool isSaving;
    public Image fillArea;

    public GameObject indicator;

    float timer;
    float load;

    void Update()
    {
        if (isSaving)
        {
            timer += Time.deltaTime;
            if (timer >= timeToSave)
            {
                timer = 0;
                // The string overload finds the coroutine by method name, so renaming Save breaks
                // this call.
                StartCoroutine("Save");
                
                GameController.Instance.SaveAllItems();
                BuildSaver.Instance.SaveAllBuilds(); 
            }
        }
    }

    IEnumerator Save()
    {
        // Each pass waits 0.2 to 0.5 s and adds 0.2 to 0.6 to load, so with timeNeedToLoad 1 the
        // fill advances two to five times before load resets to 0.
        yield return new WaitForSeconds(Random.Range(0.2f, 0.5f));
        if (load < timeNeedToLoad)
        {
            fillArea.fillAmount = load / timeNeedToLoad;
            load += Random.Range(0.2f, 0.6f);
            StartCoroutine("Save");
        }
        else
        {
            load = 0;
        }
    }
}
