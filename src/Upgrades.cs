/*
 * One spawned upgrade entry. upgradeID is its index within its category, and each buy method
 * passes that index to UpgradesManager.BuyUpgrade under one category name.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class Upgrades : MonoBehaviour
{
    public int upgradeID;
    public Image UpgradeButton;
    public TextMeshProUGUI levelTxt, nameTxt, costText;

    public void BuyClickUpgrades () 
        => UpgradesManager.instance.BuyUpgrade("click", upgradeID);

    public void BuyProdUpgrades () 
        => UpgradesManager.instance.BuyUpgrade("production", upgradeID);

    public void BuyGenUpgrades () 
        => UpgradesManager.instance.BuyUpgrade("generator", upgradeID);
}
