/*
 * Handles the prestige reset. Energy earned from humans multiplies production, and Prestige turns
 * the current humans into energy, zeroes every level list and redraws all three upgrade groups.
 */
using UnityEngine;
using TMPro;
using BreakInfinity;
using System.Linq;

public class PrestigeManager : MonoBehaviour {
    public static PrestigeManager presManager;
    public TextMeshProUGUI PrestigeGainsText, PrestigeCurrencyText;
    public GameObject PrestigeConfirmation;

    void Awake () {
        presManager = this;

        PrestigeConfirmation.SetActive(false);
    }

    /// <summary>
    /// Square root of humans per thousand; e.g. 4000 humans yield 2 energy, and fractional gains
    /// are kept.
    /// </summary>
    public BigDouble PrestigeGains () 
        => BigDouble.Sqrt(GameController.instance.gameData.humans / 1000);

    public void Update () {
        PrestigeGainsText.text = $"Prestige:\n{PrestigeGains():F2} Energy";
        PrestigeCurrencyText.text = $"{GameController.instance.gameData.energy:F0} Spaceships";
    }

    public void TogglePrestigeConfirm () 
        => PrestigeConfirmation.SetActive(!PrestigeConfirmation.activeSelf);

    /// <summary>
    /// Production multiplier; with 2 energy, output is tripled.
    /// </summary>
    public BigDouble PrestigeEffect ()
        => GameController.instance.gameData.energy + 1;

    public void Prestige () {
        GameData data = GameController.instance.gameData;

        data.energy += PrestigeGains();
        data.humans = 0;

        // New lists replace the old ones; GameController reads them through gameData on each call,
        // so it sees the reset at once.
        data.clickUpgradeLevel = new int[5].ToList();
        data.productionUpgradeLevel = new BigDouble[5].ToList();
        data.genUpgrdsLvls = new int[5].ToList();
        data.prodUpgrdsGenerated = new BigDouble[5].ToList();

        UpgradesManager.instance.UpdateUpgradeUI("click", -1);
        UpgradesManager.instance.UpdateUpgradeUI("production", -1);
        UpgradesManager.instance.UpdateUpgradeUI("generator", -1);

        // Flips the confirmation panel, hiding it if it was shown.
        TogglePrestigeConfirm();
    }
}
