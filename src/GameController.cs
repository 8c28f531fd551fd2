/*
 * Acts as the scene's central coordinator for the player's inventory, looting, crafting, cooking,
 * clothing, persistence and pause state. Awake caches scene objects, and Start grants and equips
 * Fists before LoadAllItems restores the saved game from PlayerPrefs, so restored counts build on
 * what is already held. Every single-unit gain of an item passes through LootTheItem(ItemType,
 * bool), which enforces backpack capacity and leaves its verdict in the shared canloot flag; Cook
 * and CraftItem read that flag afterwards to decide whether to spend their inputs. FixedUpdate
 * ticks player stats and the day/night dial, and Update performs the delayed scene reload that
 * Replay requests.
 */
using AnalyticsPack;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

/// <summary>
/// Awake reads PlayerData from this same GameObject, so the attribute guarantees that component
/// exists.
/// </summary>
[RequireComponent(typeof(PlayerData))]
public class GameController : MonoBehaviour
{
	public delegate void ClickAction();

	public GameObject ropeInfo;

	/// <summary>
	/// Filled lazily by Instance; Awake never assigns it.
	/// </summary>
	private static GameController _instance;

	[Header("Звуки")]
	public AudioSource soundEat;

	public AudioSource soundFry;

	public AudioSource soundWoodCut;

	public AudioSource soundStoneCut;

	[Header("Список ботов")]
	public List<Collider> botsInRange;

	[Header("Список объектов")]
	public List<Collider> lootsInRange;

	[Header("Список объектов")]
	public List<Collider> treesInRange;

	public Collider travelRockInRange;

	public Collider travelRopeInRange;

	[Header("Параметры игрока")]
	public bool isClimb;

	/// <summary>
	/// Currency: raised by AddMoney, money treasures and GiveMeSomeMoney, and spent by NewLife.
	/// </summary>
	public int scores;

	public int playerXP;

	public int playerLVL;

	/// <summary>
	/// Total XP needed to reach the next level; both thresholds come from the formula in
	/// PlayerXPAdd.
	/// </summary>
	public int playerXPtogetLVL;

	public int playerXPtogetLVLprev;

	public int scoresToNewLife;

	public PlayerController playerController;

	public WeaponController weaponController;

	public PlayerData playerData;

	[HideInInspector]
	public Transform pltr;

	private Dictionary<Slot, bool> _Slots;

	[Header("Параметры ботов")]
	public int botMax;

	public int botNum;

	public int botCounter;

	[Header("GUI")]
	public GameObject ScreenWin;

	public GameObject ScreenLose;

	public GameObject ScreenGameGUI;

	public GameObject tutor;

	public GameObject intro;

	public GameObject joy;

	public Image joystickImage;

	public GameObject btnCreator;

	public GameObject btnCreatorCancel;

	public GameObject Slider;

	public GameObject btnLoot;

	public GameObject btnTreeHighlight;

	public GameObject btnRope;

	public GameObject btnRopeUp;

	public GameObject btnRopeDown;

	private bool tutorOpened;

	public GameObject CookButton;

	public bool canCook;

	public Text textToNewLife;

	public GameObject[] PMapa;

	public GameObject inventorypanel;

	public GameObject boxpanel;

	public GameObject plaingpanel;

	private int pauseCounter;

	public SimpleFader simpleFader;

	public GameObject buttonExitFromVehicle;

	[Header("Крафт объектов")]
	public Creator creator;

	public BuildSaver buildsaver;

	public HealthBarResources healthBarForResources;

	private Transform creatorTr;

	[Header("Сообщения")]
	public LootJournal lootJournal;

	public StatBar savebar;

	public Text save;

	/// <summary>
	/// Result of the latest LootTheItem(ItemType, bool) call; callers read it straight after adding
	/// to learn whether the add succeeded.
	/// </summary>
	public bool canloot;

	/// <summary>
	/// {0} is replaced by the item's itemName.
	/// </summary>
	public string lootPhraseFormat = "You picked up a {0}";

	[Header("Сон День Ночь")]
	public DayNightSurvival daynight;

	public GameObject textSleeping;

	public Image faderBlack1;

	public Image faderBlack2;

	public GameObject btnSleep;

	public Sleeping bbed;

	public RectTransform dayNightIndicator;

	public Text dayCounter;

	public int Day = 1;

	[Header("Одежда")]
	public ArmoryItemSprite Head;

	public ArmoryItemSprite Body;

	public ArmoryItemSprite Lags;

	public ArmoryItemSprite Hands;

	public ArmoryItemSprite Steps;

	public ArmoryItemSprite Bag;

	public float fbGridSize = 10f;

	/// <summary>
	/// One item type per occupied clothing slot; saved under each slot's name, and Wear refuses a
	/// slot that is already filled.
	/// </summary>
	public Dictionary<Slot, ItemType> Slots = new Dictionary<Slot, ItemType>();

	private bool doMakeBots;

	private float reloadTimer;

	private bool isReloading;

	private GameObject go;

	private float ktk;

	private float ktk2;

	private RaycastHit hitInfo;

	public static event ClickAction OnClicked;

	/// <summary>
	/// Returns the cached controller, searching the scene with FindObjectOfType on first use;
	/// yields null if the scene holds no GameController.
	/// </summary>
	public static GameController Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<GameController>();
			}
			return _instance;
		}
	}

	public void AddMoney(int value)
	{
		scores += value;
	}

	public void AddFreeResourses()
	{
		// Each call below adds ten units one at a time, so any type that needs a fresh backpack
		// slot fails once capacity is reached.
		LootTheItem(ItemType.Stone, 10);
		LootTheItem(ItemType.Wood, 10);
		LootTheItem(ItemType.FriedMeat, 10);
		LootTheItem(ItemType.Fiber, 10);
		LootTheItem(ItemType.Campfire, 10);
		LootTheItem(ItemType.Leather, 10);
	}

	/// <summary>
	/// Cycles botCounter through 0..3: a call at 3 goes to 4 and immediately resets it to 0.
	/// </summary>
	public void AddBotCounter()
	{
		botCounter++;
		if (botCounter > 3)
		{
			botCounter = 0;
		}
	}

	public void MaxStats()
	{
		playerData.ChangeHealth(playerData.healthMax);
		playerData.ChangeEnergy(playerData.energyMax);
		playerData.ChangeFulness(playerData.fulnessMax);
	}

	public void BtnSleep()
	{
		bbed.Sleeeep();
	}

	/// <summary>
	/// Adds XP and climbs as many levels as it covers. Because the threshold rises with each level,
	/// the loop always ends. The cast to int happens before multiplying by 15: at level 2,
	/// 2*sqrt(2)=2.83 becomes 2, giving 30; the previous threshold is 1*1*15=15; at level 3, 5.19
	/// becomes 5, giving 75.
	/// </summary>
	public void PlayerXPAdd(int x)
	{
		playerXP += x;
		while (playerXP >= playerXPtogetLVL)
		{
			playerLVL++;
			playerXPtogetLVL = (int)(playerLVL * Mathf.Sqrt(playerLVL)) * 15;
			playerXPtogetLVLprev = (int)((playerLVL - 1) * Mathf.Sqrt(playerLVL - 1)) * 15;
		}
	}

	public void AddItems()
	{
		LootTheItem(ItemType.Wood, true);
		LootTheItem(ItemType.Stick, true);
		LootTheItem(ItemType.Stone, true);
		LootTheItem(ItemType.Flower, true);
		LootTheItem(ItemType.Fiber, true);
		LootTheItem(ItemType.Iron, true);
		LootTheItem(ItemType.Boat, true);
		LootTheItem(ItemType.BFloor, true);
		LootTheItem(ItemType.BWallWW, true);
		LootTheItem(ItemType.BWallWD, true);
		LootTheItem(ItemType.BWallS, true);
		LootTheItem(ItemType.BWallSWD, true);
		LootTheItem(ItemType.BRoofS, true);
		LootTheItem(ItemType.well, true);
		LootTheItem(ItemType.Bow, true);
		LootTheItem(ItemType.Arrow, true);
	}

	/// <summary>
	/// Restores the saved game. Order matters: Slots must be filled before LoadWear applies the
	/// clothing bonuses, and InventorySize must be recounted before LoadItem adds items through the
	/// capacity check.
	/// </summary>
	public void LoadAllItems()
	{
		playerXP = PlayerPrefs.GetInt("playerXP", 0);
		// Defaults to day 1 when nothing is saved.
		Day = ((!PlayerPrefs.HasKey("Day")) ? 1 : PlayerPrefs.GetInt("Day"));
		playerLVL = PlayerPrefs.GetInt("playerLVL", 1);
		playerXPtogetLVL = (int)(playerLVL * Mathf.Sqrt(playerLVL)) * 15;
		playerXPtogetLVLprev = (int)((playerLVL - 1) * Mathf.Sqrt(playerLVL - 1)) * 15;
		scores = PlayerPrefs.GetInt("scores", 0);
		// Without a saved time of day, the DayNightSurvival object's offsetDayInGrad is used as
		// the starting angle.
		float stime = ((!PlayerPrefs.HasKey("daytime")) ? GameObject.Find("DayNightSurvival").GetComponent<DayNightSurvival>().offsetDayInGrad : PlayerPrefs.GetFloat("daytime"));
		GameObject.Find("DayNightSurvival").GetComponent<DayNightSurvival>().stime = stime;
		foreach (Slot slot in Enum.GetValues(typeof(Slot)))
		{
			if (PlayerPrefs.HasKey(slot.ToString()))
			{
				// The saved string is the ItemType name that SaveAllItems wrote. Dictionary.Add
				// throws on a duplicate key, so this expects the slot to be empty at this point.
				Slots.Add(slot, ItemsSetup.Instance.GetType(PlayerPrefs.GetString(slot.ToString())));
			}
		}
		foreach (ItemType type in Slots.Values)
		{
			LoadWear(type);
		}
		// Counts the distinct stacks already held (the Fists from LoadStartingLoots), so that
		// capacity starts from the true number of slots in use.
		playerData.InventorySize = InventoryBackpack.Instance.itemsDictionary.Count;
		foreach (ItemType type in Enum.GetValues(typeof(ItemType)))
		{
			// Every saved unit not already held (the starting Fists) is re-added one call at a time
			// with notify off, so a stack of 50 costs 50 LootTheItem calls and respects the same
			// capacity check as normal looting.
			LoadItem(type);
		}
		for (int i = 0; i < weaponController.weapons.Length; i++)
		{
			// Durability is keyed by weapon array index; weapons with no saved value start at
			// DurabilityMax.
			weaponController.weapons[i].Durability = PlayerPrefs.GetFloat("WeaponDurability" + i, weaponController.weapons[i].DurabilityMax);
		}
		// Stats are saved as ints, so any fractional part lost during saving stays lost.
		playerData.healthCurrent = PlayerPrefs.GetInt("Health", 100);
		playerData.lastHealth = playerData.healthCurrent;
		playerData.energyCurrent = PlayerPrefs.GetInt("Energy", 100);
		playerData.fulnessCurrent = PlayerPrefs.GetInt("Fullnes", 100);
		playerData.warmcurrent = PlayerPrefs.GetInt("Warm", 100);
		playerData.travelLevel = PlayerPrefs.GetInt("TravelLevel", 1);
		// Compounds a 1.2 factor on the current WarmResistance for each travel level above 1:
		// level 3 multiplies it by 1.44.
		for (int j = 0; j < playerData.travelLevel - 1; j++)
		{
			playerData.WarmResistance *= 1.2f;
		}
		if (PlayerPrefs.HasKey("PPX") && PlayerPrefs.HasKey("PPY") && PlayerPrefs.HasKey("PPZ") && PlayerPrefs.HasKey("PRX") && PlayerPrefs.HasKey("PRY") && PlayerPrefs.HasKey("PRZ"))
		{
			// Coordinates were saved truncated to ints. One is added here and Vector3.up adds
			// another, so a saved PPY of 10 places the player at y=12.
			Vector3 position = new Vector3(PlayerPrefs.GetInt("PPX"), PlayerPrefs.GetInt("PPY") + 1, PlayerPrefs.GetInt("PPZ"));
			Vector3 euler = new Vector3(PlayerPrefs.GetInt("PRX"), PlayerPrefs.GetInt("PRY"), PlayerPrefs.GetInt("PRZ"));
			GameObject.Find("FPSController").transform.position = position + Vector3.up;
			GameObject.Find("FPSController").transform.rotation = Quaternion.Euler(euler);
		}
	}

	/// <summary>
	/// Writes every key that LoadAllItems reads. The float casts truncate toward zero, so a
	/// position of 12.9 is stored as 12.
	/// </summary>
	public void SaveAllItems()
	{
		Vector3 position = GameObject.Find("FPSController").transform.position;
		Vector3 eulerAngles = GameObject.Find("FPSController").transform.rotation.eulerAngles;
		PlayerPrefs.SetInt("PPX", (int)position.x);
		PlayerPrefs.SetInt("PPY", (int)position.y);
		PlayerPrefs.SetInt("PPZ", (int)position.z);
		PlayerPrefs.SetInt("PRX", (int)eulerAngles.x);
		PlayerPrefs.SetInt("PRY", (int)eulerAngles.y);
		PlayerPrefs.SetInt("PRZ", (int)eulerAngles.z);
		PlayerPrefs.SetInt("Day", Day);
		PlayerPrefs.SetInt("scores", scores);
		PlayerPrefs.SetInt("playerXP", playerXP);
		PlayerPrefs.SetInt("playerLVL", playerLVL);
		PlayerPrefs.SetFloat("daytime", GameObject.Find("DayNightSurvival").GetComponent<DayNightSurvival>().stime);
		PlayerPrefs.SetInt("TravelLevel", playerData.travelLevel);
		PlayerPrefs.SetInt("Health", (int)playerData.healthCurrent);
		PlayerPrefs.SetInt("Energy", (int)playerData.energyCurrent);
		PlayerPrefs.SetInt("Fullnes", (int)playerData.fulnessCurrent);
		PlayerPrefs.SetInt("Warm", (int)playerData.warmcurrent);
		for (int i = 0; i < weaponController.weapons.Length; i++)
		{
			PlayerPrefs.SetFloat("WeaponDurability" + i, weaponController.weapons[i].Durability);
		}
		// Writes every ItemType, using 0 for types not held, so a used-up stack overwrites its
		// older saved count.
		foreach (ItemType type in Enum.GetValues(typeof(ItemType)))
		{
			SaveItem(type);
		}
		foreach (Slot key in Slots.Keys)
		{
			PlayerPrefs.SetString(key.ToString(), Slots[key].ToString());
		}
	}

	public IEnumerator offsave()
	{
		yield return new WaitForSeconds(4f);
	}

	/// <summary>
	/// Keyed by the enum's numeric value, so reordering ItemType would remap existing saves.
	/// </summary>
	private void SaveItem(ItemType it)
	{
		if (InventoryBackpack.Instance.itemsDictionary.ContainsKey(it) && InventoryBackpack.Instance.itemsDictionary[it].count > 0)
		{
			PlayerPrefs.SetInt("item" + (int)it, InventoryBackpack.Instance.itemsDictionary[it].count);
		}
		else
		{
			PlayerPrefs.SetInt("item" + (int)it, 0);
		}
	}

	/// <summary>
	/// Adds only the units missing between the current count and the saved count: holding 1 Fists
	/// against a saved 1 adds nothing, and a current count above the saved one is left unchanged.
	/// </summary>
	private void LoadItem(ItemType it)
	{
		int savedCount = ((!PlayerPrefs.HasKey("item" + (int)it)) ? 0 : PlayerPrefs.GetInt("item" + (int)it));
		for (int i = (InventoryBackpack.Instance.itemsDictionary.ContainsKey(it) ? InventoryBackpack.Instance.itemsDictionary[it].count : 0); i < savedCount; i++)
		{
			LootTheItem(it, notify: false);
		}
	}

	/// <summary>
	/// Revives the player only when scores cover scoresToNewLife; otherwise nothing changes.
	/// </summary>
	public void NewLife()
	{
		Debug.Log("NewLife");
		if (scores >= scoresToNewLife)
		{
			scores -= scoresToNewLife;
			playerController.playerData.healthCurrent = playerController.playerData.healthMax;
			playerController.playerData.lastHealth = playerController.playerData.healthMax;
			ShowJOY();
			// Restores time to normal, since the lose screen may have been shown with time
			// stopped.
			Time.timeScale = 1f;
			playerController.isActive = true;
			ScreenLose.SetActive(false);
			Debug.Log("RELOAD");
		}
	}

	public void AddEnergy(int x)
	{
		playerData.energyCurrent += x;
	}

	/// <summary>
	/// FriedMeat is added first, and Meat is spent only if that add succeeded, so a full backpack
	/// leaves the raw meat untouched.
	/// </summary>
	public void Cook()
	{
		bool hasMeat = InventoryBackpack.Instance.itemsDictionary.ContainsKey(ItemType.Meat) && InventoryBackpack.Instance.itemsDictionary[ItemType.Meat].count > 0;
		if (hasMeat && canCook)
		{
			LootTheItem(ItemType.FriedMeat);
			if (canloot)
			{
				ConsumeItem(ItemType.Meat);
				weaponController.CloseInventory();
				soundFry.Play();
			}
		}
	}

	/// <summary>
	/// The result is added before the ingredients are removed, and the removal happens only when
	/// canloot reports success. ConsumeItem returns false for a missing unit, so this method never
	/// checks that the ingredients are actually present.
	/// </summary>
	public void CraftItem(CraftingRecipe craftingRecipe)
	{
		LootTheItem(craftingRecipe.result, notify: false);
		if (canloot)
		{
			foreach (CraftingIngredient ingredient in craftingRecipe.ingredients)
			{
				for (int i = 0; i < ingredient.count; i++)
				{
					ConsumeItem(ingredient.type);
				}
			}
		}
	}

	/// <summary>
	/// Casts the int argument to ItemType and hands it to CreateItem.
	/// </summary>
	public void UseItem(int type)
	{
		CreateItem((ItemType)type);
	}

	/// <summary>
	/// For a prefab, instantiates it at the stored hitInfo point plus the player's forward vector,
	/// so a raycast must have filled hitInfo first. It then parks the instance at -1000 on every
	/// axis until the creator places it. A type of 0 or more hands the instance to the creator and
	/// shows its placement controls by setting their scale to one.
	/// </summary>
	private GameObject CreateObject(ItemType it, GameObject go, Quaternion q, Vector3 voffset, bool isBuild = false, int type = -1)
	{
		if (go != null)
		{
			isBuild = true;
			go = Instantiate(go, hitInfo.point + playerController.transform.forward, go.transform.rotation);
			creator.UpdateObj2(go, ItemsSetup.Instance.itemsDictionary[it].buildMode);
		}
		else
		{
			isBuild = false;
		}
		go.transform.rotation = q;
		if (isBuild)
		{
			go.transform.position = new Vector3(-1000f, -1000f, -1000f);
			if (type >= 0)
			{
				creator.obj = go;
				btnCreator.transform.localScale = Vector3.one;
				btnCreatorCancel.transform.localScale = Vector3.one;
				Slider.transform.localScale = Vector3.one;
				creator.objtype = it;
			}
		}
		else
		{
			ConsumeItem(it);
		}
		weaponController.CloseInventory();
		return go;
	}

	/// <summary>
	/// Builds only when the downward raycast from the player hits something. This path always takes
	/// the build branch, so CreateObject does not consume the item here.
	/// </summary>
	public void CreateItem(ItemType type)
	{
		ItemStats itemStats = ItemsSetup.Instance.itemsDictionary[type];
		if (Physics.Raycast(playerController.transform.position, Vector3.down, out hitInfo))
		{
			CreateObject(itemStats.type, itemStats.prefab, itemStats.prefab.transform.rotation, Vector3.zero, isBuild: true, type: 1);
		}
	}

	/// <summary>
	/// Adds the collider on enter and removes it on exit without creating duplicates, then shows
	/// the loot button while any live entry remains.
	/// </summary>
	public void ProcessLoot(Collider other, bool isEnter)
	{
		if (isEnter)
		{
			if (!lootsInRange.Contains(other))
			{
				lootsInRange.Add(other);
			}
		}
		else if (lootsInRange.Contains(other))
		{
			lootsInRange.Remove(other);
		}
		btnLoot.SetActive(lootsInRange.Count((Collider l) => l != null) > 0);
	}

	/// <summary>
	/// Mirrors ProcessLoot for trees, but counts null entries when deciding whether to show the
	/// highlight button.
	/// </summary>
	public void ProcessTree(Collider other, bool isEnter)
	{
		if (treesInRange == null)
		{
			return;
		}
		if (isEnter)
		{
			if (!treesInRange.Contains(other))
			{
				treesInRange.Add(other);
			}
		}
		else if (treesInRange.Contains(other))
		{
			treesInRange.Remove(other);
		}
		if (btnTreeHighlight != null)
		{
			btnTreeHighlight.SetActive(treesInRange != null && treesInRange.Count > 0);
		}
	}

	/// <summary>
	/// Acts on the first live collider in reach. Money treasures add money. Destroyable loot grants
	/// items and is removed. Other loot opens the box panel with the game paused.
	/// </summary>
	public void LootTheItem()
	{
		if (lootsInRange.Count((Collider l) => l != null) > 0)
		{
			Collider collider = lootsInRange.FirstOrDefault((Collider l) => l != null);
			LootItem lootItem = collider.GetComponent<LootItem>();
			if (lootItem != null)
			{
				if (!lootItem.IsMoneyTresure)
				{
					if (lootItem.doDestroyObject)
					{
						weaponController.playingPanel.SetActive(value: true);
						if (lootItem.type == ItemType.Fish)
						{
							// Fish succeed with a 20% chance (Range over 0..99 below 20) and give
							// a single fish.
							if (UnityEngine.Random.Range(0, 100) < 20)
							{
								LootTheItem(lootItem);
							}
						}
						else
						{
							for (int i = 0; i < lootItem.whatToLoot.Count; i++)
							{
								int count = lootItem.startCount[i];
								// Rolls one chance per step above startCount, each with
								// probability P percent. With startCount 2, count 5 and P 50, j
								// takes the values 3 and 4, so the yield lies between 2 and 4; the
								// roll loop never reaches the listed count itself.
								for (int j = lootItem.startCount[i] + 1; j < lootItem.whatToLoot[i].count; j++)
								{
									if (UnityEngine.Random.Range(0, 100) < lootItem.P[i])
									{
										count++;
									}
								}
								LootTheItem(lootItem.whatToLoot[i].type, count);
							}
						}
						SetPause(on: false);
						// Water sources are kept in the world so they can be used again.
						if (!lootItem.IsWater)
						{
							Destroy(lootItem.gameObject);
						}
						btnLoot.SetActive(value: false);
					}
					else
					{
						SetPause(on: true);
						weaponController.BoxPanel.SetActive(value: true);
						weaponController.playingPanel.SetActive(value: false);
						Loot2backpack(lootItem);
						btnLoot.SetActive(value: false);
					}
				}
				else
				{
					scores += lootItem.money;
				}
			}
			// canloot holds whatever the latest item add left behind, because the box and money
			// branches add no items themselves.
			if (canloot && ((lootItem == null || lootItem.isFinite) && lootsInRange.Contains(collider)))
			{
				lootsInRange.Remove(collider);
			}
			if (canloot && lootsInRange.Count <= 0)
			{
				btnLoot.SetActive(value: false);
			}
		}
		else
		{
			// Only null entries remained, so the stale list is cleared.
			btnLoot.SetActive(value: false);
			lootsInRange.Clear();
		}
	}

	public void LootTheItem(LootItem item)
	{
		LootTheItem(item.type);
	}

	/// <summary>
	/// Copies the container's capacity into BoxPack, then passes its contents on as parallel type
	/// and count arrays.
	/// </summary>
	public void Loot2backpack(LootItem item)
	{
		BoxPack.Instance.loot = item;
		BoxPack.Instance.MaxSize = item.MaxSize;
		BoxPack.Instance.CurrentSize = item.CurrenSize;
		InventoryBackpackBox.Instance.GatherAllitem();
		ItemType[] types = new ItemType[item.whatToLoot.Count];
		int[] counts = new int[item.whatToLoot.Count];
		for (int i = 0; i < item.whatToLoot.Count; i++)
		{
			types[i] = item.whatToLoot[i].type;
			counts[i] = item.whatToLoot[i].count;
		}
		Loot2backpack(types, counts);
	}

	public void Loot2backpack(ItemType[] type, int[] count)
	{
		BoxPack.Instance.gridLayoutGroup.enabled = true;
		BoxPack.Instance.UpdateItemCount(type, count);
	}

	/// <summary>
	/// Saves the box's current contents back into the loot object, then empties both box
	/// inventories for every configured item type. The snapshot has to come first, since the
	/// removal destroys the data it reads.
	/// </summary>
	public void poot2backpack()
	{
		List<ItemType> types = new List<ItemType>();
		List<int> counts = new List<int>();
		foreach (ItemType type in Enum.GetValues(typeof(ItemType)))
		{
			if (BoxPack.Instance.itemsDictionary.ContainsKey(type))
			{
				types.Add(type);
				counts.Add(BoxPack.Instance.itemsDictionary[type].count);
			}
		}
		poot2backpack(types, counts);
		foreach (ItemType key in ItemsSetup.Instance.itemsDictionary.Keys)
		{
			BoxPack.Instance.RemoveItem(key, removeTotally: true);
		}
		foreach (ItemType key in ItemsSetup.Instance.itemsDictionary.Keys)
		{
			InventoryBackpackBox.Instance.RemoveItem(key, removeTotally: true);
		}
	}

	/// <summary>
	/// Replaces the loot's list; type and count are parallel, and count must have at least as many
	/// entries as type.
	/// </summary>
	public void poot2backpack(List<ItemType> type, List<int> count)
	{
		BoxPack.Instance.loot.whatToLoot = new List<CraftingIngredient>();
		for (int i = 0; i < type.Count; i++)
		{
			BoxPack.Instance.loot.whatToLoot.Add(new CraftingIngredient());
			BoxPack.Instance.loot.whatToLoot[i].type = type[i];
			BoxPack.Instance.loot.whatToLoot[i].count = count[i];
		}
	}

	/// <summary>
	/// Repeats single adds; zero or a negative count adds nothing, and each add is checked for
	/// capacity on its own.
	/// </summary>
	public void LootTheItem(ItemType itemType, int count)
	{
		for (int i = 0; i < count; i++)
		{
			LootTheItem(itemType);
		}
	}

	/// <summary>
	/// Existing stacks always grow by one whatever the capacity; a new type needs InventorySize
	/// below InventoryMaxSize and takes up one slot. With a maximum of 10 and 10 in use, a new type
	/// is rejected and canloot becomes false, while a Wood stack of 4 still rises to 5.
	/// </summary>
	public void LootTheItem(ItemType type, bool notify = true)
	{
		InventoryBackpack.Instance.gridLayoutGroup.enabled = true;
		int count;
		if (InventoryBackpack.Instance.itemsDictionary.ContainsKey(type))
		{
			if (type == default(ItemType) && InventoryBackpack.Instance.itemsDictionary[type].count == 0)
			{
				count = InventoryBackpack.Instance.itemsDictionary[type].count + 1;
			}
			else
			{
				count = InventoryBackpack.Instance.itemsDictionary[type].count + 1;
			}
			canloot = true;
		}
		else if (playerData.InventorySize < playerData.InventoryMaxSize)
		{
			Instance.playerData.InventorySize++;
			Instance.canloot = true;
			count = 1;
		}
		else
		{
			lootJournal.AddText("Can`t loot", true);
			Instance.canloot = false;
			count = 0;
		}
		if (canloot)
		{
			// The panels receive the absolute new count, not a delta.
			InventoryBackpack.Instance.UpdateItemCount(type, count);
			InventoryHotPanel.Instance.UpdateItemCount(type, count);
			RecipeDetails.Instance.UpdateCount();
			RecipesWindow.Instance.UpdateAvailability(true);
			if (notify)
			{
				Instance.lootJournal.ImageRes.enabled = true;
				Instance.lootJournal.ImageRes.gameObject.transform.parent.GetComponent<Image>().enabled = true;
				lootJournal.ImageRes.sprite = ItemsSetup.Instance.itemsDictionary[type].inventoryItemSprite;
				lootJournal.AddText(string.Format(lootPhraseFormat, ItemsSetup.Instance.itemsDictionary[type].itemName), true);
			}
		}
	}

	public void UpdateItems()
	{
	}

	/// <summary>
	/// Removes one unit. The hot panel gets the count worked out before removal minus one. Returns
	/// false and changes nothing when no unit is held.
	/// </summary>
	public bool ConsumeItem(ItemType type)
	{
		if (InventoryBackpack.Instance.itemsDictionary.ContainsKey(type) && InventoryBackpack.Instance.itemsDictionary[type].count > 0)
		{
			int count = InventoryBackpack.Instance.itemsDictionary[type].count - 1;
			InventoryBackpack.Instance.RemoveItem(type);
			InventoryHotPanel.Instance.UpdateItemCount(type, count);
			RecipeDetails.Instance.UpdateCount();
			RecipesWindow.Instance.UpdateAvailability(true);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Spends one from the player's per-type gathered counter, indexed by the enum value.
	/// </summary>
	public bool ConsumeItem(LootItem item)
	{
		if (playerData.counterGathered[(int)item.type] > 0)
		{
			playerData.counterGathered[(int)item.type]--;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Clones the backpack's entry for the equipped inventory, so the backpack stack stays where it
	/// is. The dictionary indexer throws if the type is not in the backpack, which is why
	/// LoadStartingLoots adds Fists before equipping them.
	/// </summary>
	public void Equip(ItemType type, bool closeInventory = false)
	{
		WeaponsStrenght.Instance.screenItem.ToolImage.sprite = ItemsSetup.Instance.itemsDictionary[type].inventoryItemSprite;
		InventoryItem item = InventoryBackpack.Instance.itemsDictionary[type];
		item = Instantiate(item);
		item.parentInventory = InventoryBackpack.Instance;
		InventoryEquipped.Instance.AddItem(item);
		weaponController.ChangeWeaponTo(type, closeInventory);
	}

	/// <summary>
	/// Only food items count; stats change only if a unit was actually consumed.
	/// </summary>
	public void Eat(ItemType type)
	{
		ItemStats itemStats = ItemsSetup.Instance.itemsDictionary[type];
		if (itemStats is FoodStats)
		{
			FoodStats foodStats = itemStats as FoodStats;
			if (ConsumeItem(type))
			{
				playerData.ChangeStats(foodStats.healingAmount, foodStats.energyAmount, foodStats.fulnessAmount, foodStats.oxygenAmount, foodStats.waterAmount);
				soundEat.Play();
			}
		}
	}

	/// <summary>
	/// Shows the item in its slot's icon; any slot outside these six is ignored.
	/// </summary>
	public void UpdateWear(ClothesStats clothes)
	{
		switch (clothes.slot)
		{
		case Slot.head:
			Head.SlotImage.sprite = clothes.inventoryItemSprite;
			Head.Type = clothes.type;
			break;
		case Slot.body:
			Body.SlotImage.sprite = clothes.inventoryItemSprite;
			Body.Type = clothes.type;
			break;
		case Slot.hand:
			Hands.SlotImage.sprite = clothes.inventoryItemSprite;
			Hands.Type = clothes.type;
			break;
		case Slot.lags:
			Lags.SlotImage.sprite = clothes.inventoryItemSprite;
			Lags.Type = clothes.type;
			break;
		case Slot.steps:
			Steps.SlotImage.sprite = clothes.inventoryItemSprite;
			Steps.Type = clothes.type;
			break;
		case Slot.bag:
			Bag.SlotImage.sprite = clothes.inventoryItemSprite;
			Bag.Type = clothes.type;
			break;
		}
	}

	/// <summary>
	/// An occupied slot blocks wearing another item and leaves that item in the backpack; otherwise
	/// one unit is spent before the slot is recorded and the max-stat bonuses are applied.
	/// </summary>
	public void Wear(ItemType type)
	{
		ItemStats itemStats = ItemsSetup.Instance.itemsDictionary[type];
		if (itemStats is ClothesStats)
		{
			ClothesStats clothesStats = itemStats as ClothesStats;
			if (!Slots.ContainsKey(clothesStats.slot) && ConsumeItem(type))
			{
				Slots.Add(clothesStats.slot, type);
				UpdateWear(clothesStats);
				playerData.ChangeMaxStats(clothesStats.AddHealth, clothesStats.AddEnergy, clothesStats.AddWarm, clothesStats.WarmCoaf, clothesStats.BagSlotAdd);
			}
		}
	}

	/// <summary>
	/// Reapplies the visuals and bonuses for a slot that is already recorded without spending an
	/// item, as used by LoadAllItems.
	/// </summary>
	public void LoadWear(ItemType type)
	{
		ItemStats itemStats = ItemsSetup.Instance.itemsDictionary[type];
		if (itemStats is ClothesStats)
		{
			ClothesStats clothesStats = itemStats as ClothesStats;
			if (Slots.ContainsKey(clothesStats.slot))
			{
				UpdateWear(clothesStats);
				playerData.ChangeMaxStats(clothesStats.AddHealth, clothesStats.AddEnergy, clothesStats.AddWarm, clothesStats.WarmCoaf, clothesStats.BagSlotAdd);
			}
		}
	}

	/// <summary>
	/// While the intro is on, the game pauses, the HUD hides, and the joystick's first child image
	/// turns fully transparent.
	/// </summary>
	public void SwitchIntro(bool on)
	{
		SetPause(on);
		ScreenGameGUI.SetActive(!on);
		intro.SetActive(on);
		Color color = Color.white;
		if (on)
		{
			color.a = 0f;
		}
		joy.transform.GetChild(0).GetComponent<Image>().color = color;
	}

	/// <summary>
	/// The "tutor" key marks the tutorial as seen; once it exists, this call only unpauses the
	/// game.
	/// </summary>
	public void OpenTutor()
	{
		tutorOpened = PlayerPrefs.HasKey("tutor");
		if (tutorOpened)
		{
			SetPause(on: false);
			return;
		}
		tutor.SetActive(value: true);
		SetPause(on: true);
		tutorOpened = true;
		PlayerPrefs.SetString("tutor", "true");
	}

	public void HideJOY()
	{
		joy.GetComponent<Canvas>().enabled = false;
		joystickImage.enabled = false;
	}

	public void ShowJOY()
	{
		joy.GetComponent<Canvas>().enabled = true;
		joystickImage.enabled = true;
	}

	/// <summary>
	/// Setting "tutor_" stops Start from showing the intro again.
	/// </summary>
	public void LoadMission()
	{
		SwitchIntro(on: true);
		PlayerPrefs.SetInt("tutor_", 1);
	}

	/// <summary>
	/// Time.timeScale is global and survives scene loads, so it is reset in case a pause left it at
	/// 0.
	/// </summary>
	public void LoadMenu()
	{
		PlayerPrefs.SetInt("money", playerController.money);
		Application.LoadLevel("menu");
		Time.timeScale = 1f;
	}

	/// <summary>
	/// Wipes the saved game, then re-marks the tutorial as seen. "tutor_" is not restored, so Start
	/// shows the intro after the reload. The reload itself is left to Update through isReloading.
	/// </summary>
	public void Replay()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.DeleteKey("PPX");
		PlayerPrefs.DeleteKey("PPY");
		PlayerPrefs.DeleteKey("PPZ");
		PlayerPrefs.DeleteKey("PRX");
		PlayerPrefs.DeleteKey("PRY");
		PlayerPrefs.DeleteKey("PRZ");
		PlayerPrefs.DeleteKey("L1PX");
		PlayerPrefs.DeleteKey("L1PY");
		PlayerPrefs.DeleteKey("L1PZ");
		PlayerPrefs.DeleteKey("L1RX");
		PlayerPrefs.DeleteKey("L1RY");
		PlayerPrefs.DeleteKey("L1RZ");
		PlayerPrefs.DeleteKey("L2PX");
		PlayerPrefs.DeleteKey("L2PY");
		PlayerPrefs.DeleteKey("L2PZ");
		PlayerPrefs.DeleteKey("L2RX");
		PlayerPrefs.DeleteKey("L2RY");
		PlayerPrefs.DeleteKey("L2RZ");
		PlayerPrefs.DeleteKey("L3PX");
		PlayerPrefs.DeleteKey("L3PY");
		PlayerPrefs.DeleteKey("L3PZ");
		PlayerPrefs.DeleteKey("L3RX");
		PlayerPrefs.DeleteKey("L3RY");
		PlayerPrefs.DeleteKey("L3RZ");
		PlayerPrefs.DeleteKey("L4PX");
		PlayerPrefs.DeleteKey("L4PY");
		PlayerPrefs.DeleteKey("L4PZ");
		PlayerPrefs.DeleteKey("L4RX");
		PlayerPrefs.DeleteKey("L4RY");
		PlayerPrefs.DeleteKey("L4RZ");
		PlayerPrefs.DeleteKey("L5PX");
		PlayerPrefs.DeleteKey("L5PY");
		PlayerPrefs.DeleteKey("L5PZ");
		PlayerPrefs.DeleteKey("L5RX");
		PlayerPrefs.DeleteKey("L5RY");
		PlayerPrefs.DeleteKey("L5RZ");
		PlayerPrefs.DeleteKey("Day");
		PlayerPrefs.DeleteKey("scores");
		PlayerPrefs.DeleteKey("playerXP");
		PlayerPrefs.DeleteKey("playerLVL");
		PlayerPrefs.DeleteKey("Health");
		PlayerPrefs.DeleteKey("Energy");
		PlayerPrefs.DeleteKey("Fullnes");
		PlayerPrefs.DeleteKey("Warm");
		foreach (ItemType type in Enum.GetValues(typeof(ItemType)))
		{
			ClearItem(type);
		}
		foreach (Slot key in Slots.Keys)
		{
			PlayerPrefs.DeleteKey(key.ToString());
		}
		PlayerPrefs.SetString("tutor", "true");
		PlayerPrefs.SetInt("t", 1);
		isReloading = true;
	}

	private void ClearItem(ItemType it)
	{
		PlayerPrefs.DeleteKey("item" + (int)it);
	}

	/// <summary>
	/// Pausing sets timeScale to 0, which also stops FixedUpdate, so stats and the day dial freeze
	/// until play resumes.
	/// </summary>
	public void SetPause(bool on)
	{
		if (on)
		{
			Time.timeScale = 0f;
			playerData.gameState = GameState.Pause;
			HideJOY();
		}
		else
		{
			Time.timeScale = 1f;
			playerData.gameState = GameState.Play;
			ShowJOY();
		}
	}

	public void ADSCounter(bool on)
	{
	}

	/// <summary>
	/// Both the flag and the count cap have to allow another bot.
	/// </summary>
	public bool CanMakeBot()
	{
		return doMakeBots && botNum < botMax;
	}

	private void LoadTravelRocks()
	{
	}

	/// <summary>
	/// Keys are 1-based ("Mapa1" matches PMapa[0]); a key that exists hides that map piece.
	/// </summary>
	private void LoadPartsOfMap()
	{
		for (int i = 0; i < PMapa.Length; i++)
		{
			if (PlayerPrefs.HasKey("Mapa" + (i + 1)))
			{
				PMapa[i].SetActive(value: false);
			}
		}
	}

	private void LoadStartingLoots()
	{
		// Notifications are suppressed and the journal hidden, so the starting item appears
		// silently.
		LootTheItem(ItemType.Fists, notify: false);
		Equip(ItemType.Fists, closeInventory: true);
		lootJournal.Hide();
	}

	/// <summary>
	/// Looks up objects by the names "FPSController" and "Creator"; a missing object throws
	/// NullReferenceException.
	/// </summary>
	private void Awake()
	{
		playerData = GetComponent<PlayerData>();
		playerController.playerData = playerData;
		pltr = GameObject.Find("FPSController").GetComponent<Transform>();
		creator = GameObject.Find("Creator").GetComponent<Creator>();
		creatorTr = GameObject.Find("Creator").GetComponent<Transform>();
		Analytics.Instance.events.main.StartLevel(-1, -1);
	}

	private void Start()
	{
		// Runs before LoadAllItems so the Fists count toward InventorySize and LoadItem does not
		// add them twice.
		LoadStartingLoots();
		if (PlayerPrefs.GetInt("tutor_", 0) == 0)
		{
			HideJOY();
			LoadMission();
		}
		LoadAllItems();
		LoadPartsOfMap();
		LoadTravelRocks();
	}

	private void DayNightIndicatorControl()
	{
		// The dial's angle is 180 minus stime, so an stime of 90 gives 90 degrees.
		dayNightIndicator.rotation = Quaternion.Euler(0f, 0f, 180f - daynight.stime);
		dayCounter.text = "DAY " + Day;
	}

	private void FixedUpdate()
	{
		playerData.UpdateStats();
		DayNightIndicatorControl();
	}

	/// <summary>
	/// Notifies the OnClicked subscribers, then adds 1,000,000 to scores.
	/// </summary>
	public void GiveMeSomeMoney()
	{
		if (OnClicked != null)
		{
			OnClicked();
		}
		scores += 1000000;
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.P))
		{
			GiveMeSomeMoney();
		}
		if (isReloading)
		{
			// Unscaled time lets the 0.7-second delay run out even when the game is paused.
			reloadTimer += Time.unscaledDeltaTime;
			if (reloadTimer > 0.7f)
			{
				Application.LoadLevel("game");
				Time.timeScale = 1f;
				isReloading = false;
			}
		}
	}
}
