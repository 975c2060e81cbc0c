/*
 * Holds the game's progress: human and energy totals plus per-upgrade level lists. Each list
 * starts with five zero entries, one per upgrade in a category.
 */
using System;
using System.Collections.Generic;
using BreakInfinity;
using System.Linq;

[Serializable]
public class GameData {
    public BigDouble humans, energy;
    public List<int> clickUpgradeLevel;
    /// <summary>
    /// prodUpgrdsGenerated holds production levels made by generators, kept apart from bought
    /// levels.
    /// </summary>
    public List<BigDouble> productionUpgradeLevel, prodUpgrdsGenerated;
    public List<int> genUpgrdsLvls;

    public GameData () {
        this.humans = 0;
        this.energy = 0;
        this.clickUpgradeLevel = new int[5].ToList();
        this.productionUpgradeLevel = new BigDouble[5].ToList();
        this.genUpgrdsLvls = new int[5].ToList();
        this.prodUpgrdsGenerated = new BigDouble[5].ToList();
    }
}
