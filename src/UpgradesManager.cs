/*
 * Builds and drives the three upgrade categories, held in UpgradeHandlers as 0 click, 1 production
 * and 2 generator. GameController.Start calls StartUpgradeManager after GameData exists. It pads
 * the level lists, fills the names and the cost, multiplier, power and unlock arrays, spawns one
 * hidden entry per level slot and draws all labels. Each frame Update reveals entries the current
 * humans have unlocked and, while the production scroll is shown, rescales production labels and
 * base costs by the prestige effect. Purchases go through BuyUpgrade, which deducts the cost,
 * raises the level and redraws the entry.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using BreakInfinity;

public class UpgradesManager : MonoBehaviour
{
    public static UpgradesManager instance;
    /// <summary>
    /// Every method indexes this array as 0 click, 1 production, 2 generator, so it needs at least
    /// three handlers in that order.
    /// </summary>
    public UpgradeHandler[] UpgradeHandlers;

    void Awake () 
        => instance = this;

    public void StartUpgradeManager () {
        //Upgrade WallCheck
        Methods.UpgradeCheck(GameController.instance.gameData.clickUpgradeLevel, 5);
        Methods.UpgradeCheck(GameController.instance.gameData.productionUpgradeLevel, 5);
        Methods.UpgradeCheck(GameController.instance.gameData.prodUpgrdsGenerated, 5);
        Methods.UpgradeCheck(GameController.instance.gameData.genUpgrdsLvls, 5);

        //Click Upgrades
        UpgradeHandlers[0].UpgradeName = new string[] { 
            "Each click spawns +1 human", 
            "Each click spawns +3 human", 
            "Each click spawns +10 human", 
            "Each click spawns +25 human", 
            "Each click spawns +40 human" 
        };

        //Production Upgrade
        UpgradeHandlers[1].UpgradeName = new string[] { "+1 Human/sec", "+2 Humans/sec", "+5 Humans/sec", "+20 Humans/sec", "+30 Humans/sec" };

        //Idle Upgrade
        UpgradeHandlers[2].UpgradeName = new string[] { 
            "Adds +1/sec To The Existing \"" + UpgradeHandlers[1].UpgradeName[0] + "\" Spawner", 
            "Adds +2/sec To The Exisitng \"" + UpgradeHandlers[1].UpgradeName[1] + "\" Spawner",
            "Adds +3/sec To The Exisitng \"" + UpgradeHandlers[1].UpgradeName[2] + "\" Spawner",
            "Adds +4/sec To The Existing \"" + UpgradeHandlers[1].UpgradeName[3] + "\" Spawner",
            "Adds +5/sec To The Existing \"" + UpgradeHandlers[1].UpgradeName[4] + "\" Spawner"
        };


#region Upgrade Cost, Multiplier, Power, and Unlock
        //Click
        UpgradeHandlers[0].UpgradesBaseCost = new BigDouble[] { 50, 100, 500, 1500, 3500 };
        // Cost is base times multiplier raised to the level; e.g. click upgrade 0 at level 2 costs
        // 50 * 1.15^2 = 66.125, shown as 66.
        UpgradeHandlers[0].UpgradesCostMulti = new BigDouble[] { 1.15, 1.3, 1.5, 2, 3 };
        UpgradeHandlers[0].UpgradesBasePower = new BigDouble[] { 1, 3, 10, 25, 40 };
        // Human totals at which Update reveals each entry; 0 means the entry is visible from the
        // first frame.
        UpgradeHandlers[0].UpgradesUnlock = new BigDouble[] { 0, 40, 400, 1000, 3000 };

        //Production
        UpgradeHandlers[1].UpgradesBaseCost = new BigDouble[] { 500, 1000, 15000, 25000, 35000 };
        UpgradeHandlers[1].UpgradesCostMulti = new BigDouble[] { 1.325, 1.75, 2.5, 3, 4 };
        // GameController.HumansPerSecond scales these powers again by the prestige effect.
        UpgradeHandlers[1].UpgradesBasePower = new BigDouble[] { 1, 2, 5, 20, 30 };
        UpgradeHandlers[1].UpgradesUnlock = new BigDouble[] { 0, 800, 4500, 20000, 30000 };

        //Generator
        UpgradeHandlers[2].UpgradesBaseCost = new BigDouble[] { 5000, 10000, 500000, 1000000, 2000000 };
        UpgradeHandlers[2].UpgradesCostMulti = new BigDouble[] { 1.25, 1.5, 3.5, 4, 5 };
        // Each generator level adds this many production levels per second to the production
        // upgrade with the same index.
        UpgradeHandlers[2].UpgradesBasePower = new BigDouble[] { 1, 2, 3, 4, 5 };
        UpgradeHandlers[2].UpgradesUnlock = new BigDouble[] { 0, 9000, 450000, 900000, 1900000 };
#endregion


        // Spawns five entries per category, one per level slot, since each list was padded to
        // five.
        upUnlockPlacement<int>(GameController.instance.gameData.clickUpgradeLevel, 0);
        upUnlockPlacement<BigDouble>(GameController.instance.gameData.productionUpgradeLevel, 1);
        upUnlockPlacement<int>(GameController.instance.gameData.genUpgrdsLvls, 2);

        // An ID of -1 redraws every entry in the category.
        UpdateUpgradeUI("click", -1);
        UpdateUpgradeUI("production", -1);
        UpdateUpgradeUI("generator", -1);
    }


    public void Update () {
        void UpgradeUnlockSystem (BigDouble currency, BigDouble[] unlock, int index) {
            for (int i = 0; i < UpgradeHandlers[index].Upgrades.Count; i++) {
                // Only hidden entries are tested, so an entry once shown stays shown even after
                // humans drop through spending or prestige.
                if (!UpgradeHandlers[index].Upgrades[i].gameObject.activeSelf)
                    UpgradeHandlers[index].Upgrades[i].gameObject.SetActive(currency >= unlock[i]);
            }
        }

        UpgradeUnlockSystem(GameController.instance.gameData.humans, UpgradeHandlers[0].UpgradesUnlock, 0);
        UpgradeUnlockSystem(GameController.instance.gameData.humans, UpgradeHandlers[1].UpgradesUnlock, 1);
        UpgradeUnlockSystem(GameController.instance.gameData.humans, UpgradeHandlers[2].UpgradesUnlock, 2);

        // Rebuilt only while the production scroll is active, so prestige scaling shows in these
        // labels and costs once that tab is open.
        if (UpgradeHandlers[1].UpgradesScroll.gameObject.activeSelf) {
            UpgradeHandlers[1].UpgradeName = new string[] { $"+{UpgradeHandlers[1].UpgradesBasePower[0] * PrestigeManager.presManager.PrestigeEffect():F0} Human/sec", $"+{UpgradeHandlers[1].UpgradesBasePower[1] * PrestigeManager.presManager.PrestigeEffect():F0} Humans/sec", $"+{UpgradeHandlers[1].UpgradesBasePower[2] * PrestigeManager.presManager.PrestigeEffect():F0} Humans/sec", $"+{UpgradeHandlers[1].UpgradesBasePower[3] * PrestigeManager.presManager.PrestigeEffect():F0} Humans/sec", $"+{UpgradeHandlers[1].UpgradesBasePower[4] * PrestigeManager.presManager.PrestigeEffect():F0} Humans/sec" };
            // Base costs are the startup values times the prestige effect; e.g. with 1 energy,
            // upgrade 0 costs 500 * 2 = 1000 at level 0, and the per-level multiplier still
            // applies on top.
            UpgradeHandlers[1].UpgradesBaseCost = new BigDouble[] { 500 * PrestigeManager.presManager.PrestigeEffect(), 1000 * PrestigeManager.presManager.PrestigeEffect(), 15000 * PrestigeManager.presManager.PrestigeEffect(), 25000 * PrestigeManager.presManager.PrestigeEffect(), 35000 * PrestigeManager.presManager.PrestigeEffect() };
            UpdateUpgradeUI("production", -1);
        }


    }

    /// <summary>
    /// An unknown type string draws nothing. Types are lowercase here, unlike Navigation's names.
    /// </summary>
    public void UpdateUpgradeUI (string type, int UpgradeID = -1) {
        GameData data = GameController.instance.gameData;


        switch (type) {
            case "click":// Click Upgrades
                 UpdateAllUI(UpgradeHandlers[0].Upgrades, data.clickUpgradeLevel, UpgradeHandlers[0].UpgradeName, 0, UpgradeID, type);
                break;
            case "production": // Production Upgrade
                // Only production passes generated levels, so its shown level is bought plus
                // generator-made; e.g. 3 bought and 4 generated shows 7.
                UpdateAllUI(UpgradeHandlers[1].Upgrades, data.productionUpgradeLevel, UpgradeHandlers[1].UpgradeName, 1, UpgradeID, type, data.prodUpgrdsGenerated);
                break;
            case "generator":// Generator Upgrade
                UpdateAllUI(UpgradeHandlers[2].Upgrades, data.genUpgrdsLvls, UpgradeHandlers[2].UpgradeName, 2, UpgradeID, type);
                break;
        }
    }


    /// <summary>
    /// Int-level overload used by click and generator; upgradeGenerate stays null for them, so
    /// their generated levels count as 0.
    /// </summary>
    void UpdateAllUI (List<Upgrades> upgrades, List<int> upgradeLevels, string[] upgradeNames, int index, int UpgradeID, string type, List<BigDouble> upgradeGenerate = null) {
        void UpdateUI (int ID) {
            BigDouble upgradeGen = upgradeGenerate == null ? 0 : upgradeGenerate[ID];
            upgrades[ID].levelTxt.text = (upgradeLevels[ID] + upgradeGen).ToString("F0");
            upgrades[ID].costText.text = $"Cost: {UpgradeCost(type, ID):F0} Humans";
            upgrades[ID].nameTxt.text = upgradeNames[ID];
        }

        // The loop count comes from the handler's spawned entries, so the level and name arrays
        // must be at least that long.
        if (UpgradeID == -1)
            for (int i = 0; i < UpgradeHandlers[index].Upgrades.Count; i++)
                UpdateUI(i);
        else
            UpdateUI(UpgradeID);
    }

    /// <summary>
    /// Production list overload; the production call resolves to it since its levels are BigDouble.
    /// Generated levels add to bought levels in the shown level, as in the int overload.
    /// </summary>
    void UpdateAllUI (List<Upgrades> upgrades, List<BigDouble> upgradeLevels, string[] upgradeNames, int index, int UpgradeID, string type, List<BigDouble> upgradeGenerate = null) {
        void UpdateUI (int ID) {
            BigDouble upgradeGen = upgradeGenerate == null ? 0 : upgradeGenerate[ID];
            upgrades[ID].levelTxt.text = (upgradeLevels[ID] + upgradeGen).ToString("F0");
            upgrades[ID].costText.text = $"Cost: {UpgradeCost(type, ID):F0} Humans";
            upgrades[ID].nameTxt.text = upgradeNames[ID];
        }

        if (UpgradeID == -1)
            for (int i = 0; i < UpgradeHandlers[index].Upgrades.Count; i++)
                UpdateUI(i);
        else
            UpdateUI(UpgradeID);
    }

    /// <summary>
    /// Returns 0 for any type not matched below.
    /// </summary>
    public BigDouble UpgradeCost (string type, int UpgradeID) {
        GameData data = GameController.instance.gameData;

        switch (type) {
            case "click":
                return UpgradeCost_Int(0, data.clickUpgradeLevel, UpgradeID);
            case "production":
                return UpgradeCost_BigDouble(1, data.productionUpgradeLevel, UpgradeID);

            case "generator":
                return UpgradeCost_Int(2, data.genUpgrdsLvls, UpgradeID);
        }
        return 0;
    }

    /// <summary>
    /// Pow takes a BigDouble exponent here because production levels are stored as BigDouble.
    /// </summary>
    BigDouble UpgradeCost_BigDouble (int index, List<BigDouble> levels, int UpgradeID) 
        => UpgradeHandlers[index].UpgradesBaseCost[UpgradeID] * BigDouble.Pow(UpgradeHandlers[index].UpgradesCostMulti[UpgradeID], levels[UpgradeID]);

    /// <summary>
    /// Same formula for int levels.
    /// </summary>
    BigDouble UpgradeCost_Int (int index, List<int> levels, int UpgradeID)
        => UpgradeHandlers[index].UpgradesBaseCost[UpgradeID] * BigDouble.Pow(UpgradeHandlers[index].UpgradesCostMulti[UpgradeID], levels[UpgradeID]);

    public void BuyUpgrade (string type, int UpgradeID) {
        GameData data = GameController.instance.gameData;

        switch (type) {
            case "click":
                Buy(data.clickUpgradeLevel, type, UpgradeID);
                break;
            case "production":
                Buy(data.productionUpgradeLevel, type, UpgradeID);
                break;
            case "generator":
                Buy(data.genUpgrdsLvls, type, UpgradeID);
                break;
        }
        UpdateUpgradeUI("click", UpgradeID);
    }

    void Buy (List<int> upgradeLevels, string type, int UpgradeID) {
        GameData data = GameController.instance.gameData;

        // The tested cost and the deducted cost come from the same level, so they match. With too
        // few humans nothing changes, but the entry is still redrawn.
        if (data.humans >= UpgradeCost(type, UpgradeID)) {
            data.humans -= UpgradeCost(type, UpgradeID);
            upgradeLevels[UpgradeID]++;
        }
        UpdateUpgradeUI(type, UpgradeID);
    }
    
    void Buy (List<BigDouble> upgradeLevels, string type, int UpgradeID) {
        GameData data = GameController.instance.gameData;

        if (data.humans >= UpgradeCost(type, UpgradeID)) {
            data.humans -= UpgradeCost(type, UpgradeID);
            // Bought production levels rise by whole steps; fractional generator output goes to
            // the separate generated list.
            upgradeLevels[UpgradeID] += 1;
        }
        UpdateUpgradeUI(type, UpgradeID);
    }

    /// <summary>
    /// Appends one entry per slot to the handler's list, so each call adds a full set.
    /// </summary>
    void upUnlockPlacement<T> (List<T> level, int index) {
        for (int i = 0; i < level.Count; i++) {
            Upgrades Item = Instantiate(UpgradeHandlers[index].UpgradesPrefab, UpgradeHandlers[index].UpgradesPanel);
            // upgradeID ties the entry's buy button to this slot's index in the level and data
            // arrays.
            Item.upgradeID = i;
            // Entries start hidden, and Update reveals them once humans reach the unlock
            // threshold.
            Item.gameObject.SetActive(false);

            UpgradeHandlers[index].Upgrades.Add(Item);
        }

        // A normalized position of (0, 0) scrolls the list to its bottom-left corner.
        UpgradeHandlers[index].UpgradesScroll.normalizedPosition = new Vector2(0, 0);
    }
}
