/*
 * Runs the in-game item bar: it drops bombs, calls archer and sorceress heroes, and upgrades
 * sword, bomb, archer and sorceress levels for gold. Levels, extra bombs and hero caps live in
 * PlayerPrefs. checkItemsLevel copies the stored levels into fields that the other methods read,
 * so each write to PlayerPrefs is followed by a reload. Taps arrive through checkItemClick, which
 * routes them to createBomb, callArcher, callSorceress, upgradeItem or buyMoreGold. Most of these
 * paths end in checkGoldForItems, which enables or disables buttons against the current gold.
 * start must run first, because it sets gameType, and gameType chooses between the wave-based and
 * "Custom" key sets.
 */
using UnityEngine;
[System.Serializable]
public class ItemsController : MonoBehaviour 
{
	/// <summary>
	/// Gold cost of each single use, as opposed to the per-level upgrade prices read from
	/// priceDescriptor.
	/// </summary>
	int bombPrice = 75;
	int archerPrice = 125;
	int sorceressPrice = 125;
	/// <summary>
	/// Slot indices into itemList and btnUgradeItems; ITEM_BOMB takes the default 0, so bomb,
	/// archer, sorceress and sword occupy slots 0 to 3.
	/// </summary>
	int ITEM_BOMB;
	int ITEM_ARCHER = 1;
	int	ITEM_SORCERESS = 2;
	int	ITEM_SWORD = 3;
	/// <summary>
	/// The TAG_NEW_ITEM keys store a level in PlayerPrefs and get "Custom" appended outside
	/// wave-based games, while EXTRA_BOMBS is shared by both modes; TAG_BUY_GOLD is compared with a
	/// tapped object's tag.
	/// </summary>
	[System.NonSerialized]
	public static string EXTRA_BOMBS = "EXTRA_BOMBS";
	[System.NonSerialized]
	public static string TIME_BASE = "TIME_BASE";
	[System.NonSerialized]
	public static string TAG_BUY_GOLD = "tagBuyGold";
	[System.NonSerialized]
	public static string TAG_NEW_ITEM_SWORD = "tagNewItemSword";
	[System.NonSerialized]
	public static string TAG_NEW_ITEM_BOMB = "tagNewItemBomb";
	[System.NonSerialized]
	public static string TAG_NEW_ITEM_ARCHER = "tagNewItemArcher";
	[System.NonSerialized]
	public static string TAG_NEW_ITEM_SORCERESS = "tagNewItemSorceress";
	public GameObject soundSwipePrefab;
	public GameObject soundClickPrefab;
	public Camera minimapCamera;
	public GameObject swordIcon;
	public GameObject closeIcon;		
	public GameObject upgradeItemsMenu;
	public GameObject attackItemsMenu;
	public GameObject[] newItemPrefab;
	public ItemController[] itemList;
	public BtnUpgrateItemController[] btnUgradeItems;
	public GameObject itemSpawnPoint;	
	public GameObject bombPrefab;
	public PriceDescriptor priceDescriptor;
	public TextMesh extraBombsLable;
	public Material archerMaterial;
	public Material archerLimitMaterial;
	public Material sorceressMaterial;
	public Material sorceressLimitMaterial;	
	private bool menuOpened = false;	
	private int swordLevel;
	private int bombLevel;
	private int archerLevel;
	private int sorceressLevel;
	/// <summary>
	/// Set by the first createNewItem call and never cleared here, so at most one new-item pickup
	/// is spawned per controller.
	/// </summary>
	private bool newItemCreated = false;
	private bool buyingMoreGold = false;
	private string gameType;
	/// <summary>
	/// Default hero caps, replaced only by positive stored values in updateHerosMaxNumber.
	/// </summary>
	private int maxArcherNumber = 3;
	private int maxSorceressNumber = 3;
	private int extraBombsCount = 0;
	
	public string getTagByGameType(string tag)
	{		
		// With gameType "tagWaveBased", "tagNewItemBomb" stays as it is; any other value,
		// including null before start runs, gives "tagNewItemBombCustom".
		return gameType == "tagWaveBased" ? tag : tag + "Custom";
	}
	
	public void refreshExtraBombs()
	{
		extraBombsCount = PlayerPrefs.GetInt(EXTRA_BOMBS);
		
		// Stored extra bombs grant the bomb item at level 1 in both the wave-based and Custom key
		// sets, leaving any higher stored level untouched.
		if (extraBombsCount > 0)
		{
			int createItem = PlayerPrefs.GetInt(TAG_NEW_ITEM_BOMB);
			
			if (createItem == 0)
			{
				PlayerPrefs.SetInt(TAG_NEW_ITEM_BOMB, 1);				
			}	
			
			createItem = PlayerPrefs.GetInt(TAG_NEW_ITEM_BOMB + "Custom");
		
			if (createItem == 0)
			{
				PlayerPrefs.SetInt(TAG_NEW_ITEM_BOMB + "Custom", 1);				
			}
			
			// The slot label is raised to 1 as well, so it matches the level just stored.
			if (itemList[ITEM_BOMB] != null && itemList[ITEM_BOMB].txtItemLevel.text == "0")			
			{
				itemList[ITEM_BOMB].txtItemLevel.text = "1";				
			}
		}
		
		// Levels are reloaded before the gold check, because the bomb level may just have changed.
		checkItemsLevel();
		checkGoldForItems();
		refreshExtraBombsLabel();
	}
	
	public void refreshExtraBombsLabel()
	{
		// The label shows only while extra bombs remain; at zero it is reset to "0" and hidden.
		if (extraBombsCount > 0 && extraBombsLable != null)
		{
			extraBombsLable.text = string.Empty + extraBombsCount;
			extraBombsLable.gameObject.SetActive(true);
		}
		else if (extraBombsLable != null)
		{
			extraBombsLable.text = "0";
			extraBombsLable.gameObject.SetActive(false);
		}
	}
	
	public void updateHerosMaxNumber()
	{
		// PlayerPrefs.GetInt returns 0 for a missing key, so only a stored positive cap replaces
		// the default of 3.
		if (PlayerPrefs.GetInt("maxArcherNumber") > 0)
		{
			maxArcherNumber = PlayerPrefs.GetInt("maxArcherNumber");
		}
		
		if (PlayerPrefs.GetInt("maxSorceressNumber") > 0)
		{
			maxSorceressNumber = PlayerPrefs.GetInt("maxSorceressNumber");
		}
		
		updateHerosLabel();
		updateHerosIcon();
	}	
		
	public void  start()
	{		
		// gameType has to be read before anything else, because every level key used below depends
		// on it.
		gameType = PlayerPrefs.GetString("GameType");
		
		refreshExtraBombs();
		
		updateHerosMaxNumber();
		
		checkItemsLevel();
		
		itemList[ITEM_SWORD].txtItemLevel.text = string.Empty + swordLevel;
		
		// Labels are filled from the levels just loaded; empty bomb, archer or sorceress slots are
		// skipped.
		if (itemList[ITEM_BOMB] != null)
		{
			itemList[ITEM_BOMB].txtItemLevel.text = string.Empty + bombLevel;
		}
		
		if (itemList[ITEM_ARCHER] != null)
		{
			itemList[ITEM_ARCHER].txtItemLevel.text = string.Empty + archerLevel;
			itemList[ITEM_ARCHER].renderer.material = archerMaterial;
			itemList[ITEM_ARCHER].txtItemCount.text = "0/" + maxArcherNumber;
		}
		
		if (itemList[ITEM_SORCERESS] != null)
		{
			itemList[ITEM_SORCERESS].txtItemLevel.text = string.Empty + sorceressLevel;
			itemList[ITEM_SORCERESS].renderer.material = sorceressMaterial;
			itemList[ITEM_SORCERESS].txtItemCount.text = "0/" + maxSorceressNumber;
		}
				
		checkGoldForItems();	
	}

	public void createNewItem(string itemType)
	{
		// Levels are reloaded so the zero-level tests below use the stored values.
		checkItemsLevel();
		
		if (!newItemCreated)
		{
				// The flag is set before the type test, so only the first call can spawn anything,
				// even when that call matches no type or the item is already owned.
				newItemCreated = true;
				
				// Prefab slots 0, 1 and 2 hold the bomb, archer and sorceress pickups; an item is
				// offered only while its level is 0.
				if (itemType == getTagByGameType(TAG_NEW_ITEM_BOMB) && bombLevel == 0)
				{
					Instantiate(newItemPrefab[0], itemSpawnPoint.transform.position, Quaternion.identity);
				}
				else if (itemType == getTagByGameType(TAG_NEW_ITEM_ARCHER) && archerLevel == 0)
				{
					Instantiate(newItemPrefab[1], itemSpawnPoint.transform.position, Quaternion.identity);
				}
				else if(itemType == getTagByGameType(TAG_NEW_ITEM_SORCERESS) && sorceressLevel == 0)
				{
					Instantiate(newItemPrefab[2], itemSpawnPoint.transform.position, Quaternion.identity);
				}				
		}
	}

	public int getPriceIndex(int index)
	{
		// Clamps a level to the last of ten price entries: level 4 uses index 4, level 12 uses
		// index 9.
		return (index < 10) ? index : 9;				
	}	
	
	public void checkItemsLevel()
	{
		// A missing key reads as 0, so an item never obtained counts as level 0.
		swordLevel = PlayerPrefs.GetInt(getTagByGameType(TAG_NEW_ITEM_SWORD));
		
		// The sword level is pushed to the player on every reload, not only after an upgrade.
		GameManager.sharedInstance().player.updateSwordPower(swordLevel);
		
		bombLevel = PlayerPrefs.GetInt(getTagByGameType(TAG_NEW_ITEM_BOMB));
		
		archerLevel = PlayerPrefs.GetInt(getTagByGameType(TAG_NEW_ITEM_ARCHER));
		
		sorceressLevel = PlayerPrefs.GetInt(getTagByGameType(TAG_NEW_ITEM_SORCERESS));		
	}

	public void upgradeItem(int item)
	{
		if (item == ITEM_SWORD)
		{
			// Each branch prices the next level: with swordLevel 2 the cost is
			// swordUpgradePrice[3], and from level 9 on every upgrade costs entry 9. The level
			// fields keep the old value throughout, so level + 1 is used for both the price and
			// the write.
			if (GameManager.sharedInstance().getGoldCount() >= priceDescriptor.swordUpgradePrice[getPriceIndex(swordLevel + 1)])
			{
				PlayerPrefs.SetInt(getTagByGameType(TAG_NEW_ITEM_SWORD), swordLevel + 1);		
				GameManager.sharedInstance().player.updateSwordPower(swordLevel + 1);			
				itemList[item].txtItemLevel.text = string.Empty + (swordLevel + 1);
				
				GameManager.sharedInstance().updateCoinCount(-priceDescriptor.swordUpgradePrice[getPriceIndex(swordLevel + 1)]);
			}
			else
			{
				// With too little gold the gold shop opens instead.
				buyMoreGold();
			}
		}
		else if (item == ITEM_BOMB)
		{			
			if (GameManager.sharedInstance().getGoldCount() >= priceDescriptor.bombUpgradePrice[getPriceIndex(bombLevel + 1)])
			{
				PlayerPrefs.SetInt(getTagByGameType(TAG_NEW_ITEM_BOMB), bombLevel + 1);		
				itemList[item].txtItemLevel.text = string.Empty + (bombLevel + 1);
				GameManager.sharedInstance().updateCoinCount(-priceDescriptor.bombUpgradePrice[getPriceIndex(bombLevel + 1)]);
			}
			else
			{
				buyMoreGold();
			}
		}
		else if (item == ITEM_ARCHER)
		{			
			if (GameManager.sharedInstance().getGoldCount() >= priceDescriptor.archerUpgradePrice[getPriceIndex(archerLevel + 1)])
			{
				PlayerPrefs.SetInt(getTagByGameType(TAG_NEW_ITEM_ARCHER), archerLevel + 1);				
				itemList[item].txtItemLevel.text = string.Empty + (archerLevel + 1);
				GameManager.sharedInstance().updateCoinCount(-priceDescriptor.archerUpgradePrice[getPriceIndex(archerLevel + 1)]);
				// Archers already on the field are raised to the new level too; the array is
				// fetched again on each pass.
				for(int i = 0; i < HeroManager.sharedInstance().getArrayOfArchers().length; i++)
				{
					(HeroManager.sharedInstance().getArrayOfArchers()[i] as GameObject).GetComponent<HeroBase>().setLevel(archerLevel + 1);
				}
			}
			else
			{
				buyMoreGold();
			}
		}
		else if (item == ITEM_SORCERESS)
		{			
			if (GameManager.sharedInstance().getGoldCount() >= priceDescriptor.sorceressUpgradePrice[getPriceIndex(sorceressLevel + 1)])
			{
				PlayerPrefs.SetInt(getTagByGameType(TAG_NEW_ITEM_SORCERESS), sorceressLevel + 1);				
				itemList[item].txtItemLevel.text = string.Empty + (sorceressLevel + 1);
				GameManager.sharedInstance().updateCoinCount(-priceDescriptor.sorceressUpgradePrice[getPriceIndex(sorceressLevel + 1)]);
			}
			else
			{
				buyMoreGold();
			}
		}
		
		// Runs after both success and failure, reloading the levels and the button states.
		checkItemsLevel();
		checkGoldForItems();
	}
	
	public void onGetBomb(GameObject item)
	{
		// The pickup object is destroyed and the item is granted at level 1 under the current
		// mode's key.
		Destroy(item);		
		PlayerPrefs.SetInt(getTagByGameType(TAG_NEW_ITEM_BOMB), 1);
		checkItemsLevel();
		checkGoldForItems();
		itemList[ITEM_BOMB].txtItemLevel.text = "1";
	}
	
	public void onGetArcher(GameObject item)
	{
		Destroy(item);		
		PlayerPrefs.SetInt(getTagByGameType(TAG_NEW_ITEM_ARCHER), 1);
		checkItemsLevel();
		checkGoldForItems();
		itemList[ITEM_ARCHER].txtItemLevel.text = "1";
	}
	
	public void onGetSorceress(GameObject item)
	{
		Destroy(item);
		PlayerPrefs.SetInt(getTagByGameType(TAG_NEW_ITEM_SORCERESS), 1);
		checkItemsLevel();
		checkGoldForItems();
		itemList[ITEM_SORCERESS].txtItemLevel.text = "1";
	}
	
	public void checkGoldForItems()
	{		
		// Nothing changes until a GameManager exists.
		if (GameManager.sharedInstance() != null)
		{
			if (itemList[ITEM_BOMB] != null)
			{
				// Item buttons are only switched once the item is owned; the bomb also counts as
				// owned and usable while extra bombs remain, even with no gold.
				if ((bombLevel > 0 || extraBombsCount > 0))
				{
					itemList[ITEM_BOMB].unlock(GameManager.sharedInstance().getGoldCount() >= bombPrice || extraBombsCount > 0);
				}
			}
			
			if (itemList[ITEM_ARCHER] != null)
			{
				if (archerLevel > 0)
				{
					itemList[ITEM_ARCHER].unlock(GameManager.sharedInstance().getGoldCount() >= archerPrice);
				}
			}
			
			if (itemList[ITEM_SORCERESS] != null)
			{
				if (sorceressLevel > 0)
				{
					itemList[ITEM_SORCERESS].unlock(GameManager.sharedInstance().getGoldCount() >= sorceressPrice);
				}
			}
			
			// Upgrade buttons need gold above zero and at least the next level's price; at bomb
			// level 1, for example, the gold is compared with bombUpgradePrice[2].
			if (swordLevel > 0)
			{
				btnUgradeItems[ITEM_SWORD].unlock(GameManager.sharedInstance().getGoldCount() > 0 && GameManager.sharedInstance().getGoldCount() >= priceDescriptor.swordUpgradePrice[getPriceIndex(swordLevel + 1)]);
			}
			
			if (itemList[ITEM_BOMB] != null && bombLevel > 0)
			{
				btnUgradeItems[ITEM_BOMB].unlock(GameManager.sharedInstance().getGoldCount() > 0 && GameManager.sharedInstance().getGoldCount() >= priceDescriptor.bombUpgradePrice[getPriceIndex(bombLevel + 1)]);
			}
			
			if (archerLevel > 0)
			{
				btnUgradeItems[ITEM_ARCHER].unlock(GameManager.sharedInstance().getGoldCount() > 0 && GameManager.sharedInstance().getGoldCount() >= priceDescriptor.archerUpgradePrice[getPriceIndex(archerLevel + 1)]);
			}
			
			if (sorceressLevel > 0)
			{
				btnUgradeItems[ITEM_SORCERESS].unlock(GameManager.sharedInstance().getGoldCount() > 0 && GameManager.sharedInstance().getGoldCount() >= priceDescriptor.sorceressUpgradePrice[getPriceIndex(sorceressLevel + 1)]);
			}
		}
	}

	public void createBomb()
	{
		// Extra bombs are spent before gold and are written back at once so the count survives a
		// restart; the button then follows gold and extra bombs again, as after a gold payment.
		if (extraBombsCount > 0)
		{
			extraBombsCount--;
			PlayerPrefs.SetInt(EXTRA_BOMBS, extraBombsCount);
			refreshExtraBombsLabel();
			checkGoldForItems();
		}
		else if (GameManager.sharedInstance().getGoldCount() >= bombPrice)
		{	
			GameManager.sharedInstance().updateCoinCount(-bombPrice);
		}
		// With neither an extra bomb nor enough gold no bomb is dropped.
		else return;
		// The bomb lands within half a unit of the player on x and z, at the player's height and
		// rotation.
		Vector3 VectorSpawnBomb=GameManager.sharedInstance().player.transform.position;
		VectorSpawnBomb.x+=Random.Range(-0.5f,0.5f);
		VectorSpawnBomb.z+=Random.Range(-0.5f,0.5f);
			Instantiate(bombPrefab, VectorSpawnBomb , GameManager.sharedInstance().player.transform.rotation);
	}

	public void callArcher()
	{
		// A hero is released only with enough gold and while the count is below the cap; gold is
		// deducted after the release, and the count label is read back from HeroManager.
		if (GameManager.sharedInstance().getGoldCount() >= archerPrice)
		{
			if (HeroManager.sharedInstance().getArrayOfArchers().length < maxArcherNumber)
			{
				HeroManager.sharedInstance().releaseHero(HeroBase.HeroType.archer, archerLevel);
				GameManager.sharedInstance().updateCoinCount(-archerPrice);
				itemList[ITEM_ARCHER].txtItemCount.text = string.Empty + HeroManager.sharedInstance().getArrayOfArchers().length + "/" + maxArcherNumber;
			}
			
			// The icon is refreshed whenever gold suffices, so a tap at the cap still switches it
			// to the limit material.
			updateHerosIcon();
		}
	}
	
	public void updateHerosLabel()
	{
		// Counts stay 0 when no HeroManager exists, which gives labels such as "0/3".
		int archerNum = 0;
		int sorceressNum = 0;
		
		if (HeroManager.sharedInstance() != null)
		{
			archerNum = HeroManager.sharedInstance().getArrayOfArchers().length;
			sorceressNum = HeroManager.sharedInstance().getArrayOfSorceress().length;
		}
		
		if (itemList[ITEM_ARCHER] != null)
		{
			itemList[ITEM_ARCHER].txtItemCount.text = string.Empty + archerNum + "/" + maxArcherNumber;
		}
		
		if (itemList[ITEM_SORCERESS] != null)
		{
			itemList[ITEM_SORCERESS].txtItemCount.text = string.Empty + sorceressNum + "/" + maxSorceressNumber;
		}
	}
	
	public void updateHerosIcon()
	{
		int archerNum = 0;
		int sorceressNum = 0;
		
		if (HeroManager.sharedInstance() != null)
		{
			archerNum = HeroManager.sharedInstance().getArrayOfArchers().length;
			sorceressNum = HeroManager.sharedInstance().getArrayOfSorceress().length;
		}
		
		if (itemList[ITEM_ARCHER] != null)
		{	
			// Reaching the cap swaps in the limit material; 3 archers with a cap of 3, for
			// example, shows archerLimitMaterial.
			if (archerNum < maxArcherNumber)
			{
				itemList[ITEM_ARCHER].renderer.material = archerMaterial;
			}
			else
			{
				itemList[ITEM_ARCHER].renderer.material = archerLimitMaterial;
			}
		}
		
		if (itemList[ITEM_SORCERESS] != null)
		{
			if (sorceressNum < maxSorceressNumber)
			{
				itemList[ITEM_SORCERESS].renderer.material = sorceressMaterial;
			}
			else
			{
				itemList[ITEM_SORCERESS].renderer.material = sorceressLimitMaterial;
			}
		}
	}

	public void callSorceress()
	{	
		// Follows callArcher step for step, with the sorceress price, cap, level and label.
		if (GameManager.sharedInstance().getGoldCount() >= sorceressPrice)
		{
			if (HeroManager.sharedInstance().getArrayOfSorceress().length < maxSorceressNumber)
			{
				HeroManager.sharedInstance().releaseHero(HeroBase.HeroType.sorceress, sorceressLevel);
				GameManager.sharedInstance().updateCoinCount(-sorceressPrice);
				itemList[ITEM_SORCERESS].txtItemCount.text = string.Empty + HeroManager.sharedInstance().getArrayOfSorceress().length + "/" + maxSorceressNumber;
			}
	
			updateHerosIcon();
		}
	}

	public void checkItemClick(RaycastHit raycastHit)
	{
			// Checks run in order and the first matching transform wins; each hit plays a click
			// sound whose object is destroyed after 2 seconds. The sword icon opens the gold shop
			// rather than acting on the sword.
			if (raycastHit.transform.Equals(swordIcon.transform))
			{
				Destroy(Instantiate(soundClickPrefab, Vector3.zero, Quaternion.identity), 2);
				buyMoreGold();
			}
			else if (itemList[ITEM_BOMB] != null && raycastHit.transform.Equals(itemList[ITEM_BOMB].transform))
			{	
				Destroy(Instantiate(soundClickPrefab, Vector3.zero, Quaternion.identity), 2);
				createBomb();					
			}
			else if (itemList[ITEM_ARCHER] != null && raycastHit.transform.Equals(itemList[ITEM_ARCHER].transform))
			{
				Destroy(Instantiate(soundClickPrefab, Vector3.zero, Quaternion.identity), 2);
				callArcher();					
			}
			else if (itemList[ITEM_SORCERESS] != null && raycastHit.transform.Equals(itemList[ITEM_SORCERESS].transform))
			{
				Destroy(Instantiate(soundClickPrefab, Vector3.zero, Quaternion.identity), 2);
				callSorceress();					
			}
			else if (raycastHit.transform.tag == TAG_BUY_GOLD)
			{
				Destroy(Instantiate(soundClickPrefab, Vector3.zero, Quaternion.identity), 2);
				buyMoreGold();
			}
			else if (raycastHit.transform.Equals(btnUgradeItems[ITEM_SWORD].transform))
			{
				Destroy(Instantiate(soundClickPrefab, Vector3.zero, Quaternion.identity), 2);
				upgradeItem(ITEM_SWORD);							
			}
			else if (itemList[ITEM_BOMB] != null && raycastHit.transform.Equals(btnUgradeItems[ITEM_BOMB].transform))
			{
				Destroy(Instantiate(soundClickPrefab, Vector3.zero, Quaternion.identity), 2);
				upgradeItem(ITEM_BOMB);							
			}
			else if (itemList[ITEM_ARCHER] != null && raycastHit.transform.Equals(btnUgradeItems[ITEM_ARCHER].transform))
			{
				Destroy(Instantiate(soundClickPrefab, Vector3.zero, Quaternion.identity), 2);
				upgradeItem(ITEM_ARCHER);							
			}
			else if (itemList[ITEM_SORCERESS] != null && raycastHit.transform.Equals(btnUgradeItems[ITEM_SORCERESS].transform))
			{
				Destroy(Instantiate(soundClickPrefab, Vector3.zero, Quaternion.identity), 2);
				upgradeItem(ITEM_SORCERESS);							
			}
	}

	public void  buyMoreGold()
	{
		buyingMoreGold = true;
		// The shop's show coroutine runs on this component, so it stops if this object is
		// destroyed or disabled.
		StartCoroutine(ShoppingController.sharedInstance().show());
	}
}
