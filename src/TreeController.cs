/*
 * Handles a harvestable resource object. ChangeHealth applies a hit, shows the health bar and
 * plays a chop sound. When health reaches zero, DestroyTree grants loot, score and XP and then
 * either refills the object or removes it. Water sources skip health and give loot on every hit,
 * and on destruction the collider is passed to GameController.ProcessTree.
 */
using UnityEngine;

public class TreeController : MonoBehaviour {

    public int treeHealthMax = 5;
    public bool isWater;
    public bool isRandom;
    public bool isNonDestroyed;
    public float treeHealth;
    public float ArmorClassW = 1;
    public float ArmorClassS = 1;
    public float ArmorClassD = 1;
    public int scores = 10;
    public CraftingRecipe loot;
    public float[] P;
    public int[] startCount;
    public AudioSource chopSound;

    Vector3 position;

    void Start () {
        // Overrides any inspector value, so each destroyed object adds 1 score and 1 XP.
        scores = 1;
        treeHealth = treeHealthMax;
	    gameObject.tag = "Tree";
	}

    public void ChangeHealth(float amount)
    {
        if (!isWater)
        {
            // amount is added, so hits pass negative values.
            treeHealth+=amount;
            if (treeHealth <= 0)
            {
                DestroyTree();
            }
            GameController.Instance.healthBarForResources.ActivateBar(this);

            if (chopSound != null)
            {
                chopSound.Play();
            }
            else
            {
                // Without its own chopSound, the first loot ingredient picks the sound: Wood plays
                // the wood cut sound, and anything else plays the stone one.
                if (loot.ingredients[0].type == ItemType.Wood)
                {
                    GameController.Instance.soundWoodCut.Play();
                }
                else
                {
                    GameController.Instance.soundStoneCut.Play();
                }
            }
        }
        else
        {
            TakeLoot();
        }
    }

    void DestroyTree()
    {
        TakeLoot();
        GameController.Instance.scores += scores;
        GameController.Instance.PlayerXPAdd(scores);
        if (isNonDestroyed)
        {
            // A non-destroyed source refills its health and stays in the scene for more
            // harvesting.
            treeHealth = treeHealthMax;
        }
        else
        {
            BuildSaver.Instance.ClearBuild(gameObject);
            Destroy(gameObject);
        }
    }

    void TakeLoot()
    {
        if (!isRandom)
        {
            for (int i = 0; i < loot.ingredients.Length; i++)
            {
                GameController.Instance.LootTheItem(loot.ingredients[i].type, loot.ingredients[i].count);
            }
        }
        else
        {
            // Each ingredient starts at startCount[i] and rolls once for each n from
            // startCount[i]+1 to count-1, adding one when Random.Range(0, 100) is below the
            // percent chance P[i]. With startCount 1, count 4 and P 50, two rolls give 1 to 3
            // items.
            for (int i = 0; i < loot.ingredients.Length; i++)
            {
                int j = startCount[i];
                for (int n = startCount[i]+1; n < loot.ingredients[i].count; n++)
                {
                    if (UnityEngine.Random.Range(0, 100) < P[i])
                    {
                        j++;
                    }
                }
                GameController.Instance.LootTheItem(loot.ingredients[i].type, j);
            }
        }
    }

    void OnDestroy()
    {
        if (GameController.Instance != null)
        {
            GameController.Instance.ProcessTree(GetComponent<Collider>(), false);
        }
    }
}
