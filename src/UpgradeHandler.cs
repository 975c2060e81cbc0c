/*
 * Per-category upgrade data: parallel arrays indexed by upgrade ID and filled by
 * StartUpgradeManager, plus the prefab, panel and scroll that hold the spawned entries.
 */
using UnityEngine;
using System.Collections.Generic;
using BreakInfinity;
using UnityEngine.UI;

public class UpgradeHandler : MonoBehaviour
{
    public BigDouble[] UpgradesBaseCost;
    public BigDouble[] UpgradesCostMulti;
    public BigDouble[] UpgradesBasePower;
    public BigDouble[] UpgradesUnlock;

    public string[] UpgradeName;

    public List<Upgrades> Upgrades;
    public Upgrades UpgradesPrefab;
    public ScrollRect UpgradesScroll;
    public Transform UpgradesPanel;
}
