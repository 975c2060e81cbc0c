/*
 * Switches the visible UI. Navigate toggles between the home and settings screens. SwitchUPgrades
 * shows one of the three upgrade scrolls with its selection marker and a white title, and grays
 * the others. Both methods hide everything first and then enable the match, so at most one panel
 * stays shown, and an unknown name leaves them all hidden. The strings are case-sensitive and
 * capitalized here, unlike the lowercase category names in UpgradesManager.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Navigation : MonoBehaviour
{
    public GameObject clickUpgrdsSelected, prodUpgrdsSelcted, gemUpgrdSelec;
    public TextMeshProUGUI clickUpgrdsTiteTxt, prodUpgrdsTiteTxt, genUpgrdTitleText;
    public GameObject homeScreen, settingScreen;

    public void Navigate (string location) {
        homeScreen.SetActive(false);
        settingScreen.SetActive(false);

        switch (location) {
            case "Home":
                homeScreen.SetActive(true);
                break;
            case "Settings":
                settingScreen.SetActive(true);
                break;
        }
    }

    public void SwitchUPgrades (string location) {
        //All Upgrade Scrolls
        UpgradesManager.instance.UpgradeHandlers[0].UpgradesScroll.gameObject.SetActive(false);
        UpgradesManager.instance.UpgradeHandlers[1].UpgradesScroll.gameObject.SetActive(false);
        UpgradesManager.instance.UpgradeHandlers[2].UpgradesScroll.gameObject.SetActive(false);

        //All ui elements
        clickUpgrdsSelected.SetActive(false);
        prodUpgrdsSelcted.SetActive(false);
        gemUpgrdSelec.SetActive(false);

        clickUpgrdsTiteTxt.color = Color.gray;
        prodUpgrdsTiteTxt.color = Color.gray;
        genUpgrdTitleText.color = Color.gray;

        // Handler indices follow the manager's order: 0 click, 1 production, 2 generator.
        switch (location) {
            case "Click":
                clickUpgrdsSelected.SetActive(true);
                UpgradesManager.instance.UpgradeHandlers[0].UpgradesScroll.gameObject.SetActive(true);

                clickUpgrdsTiteTxt.color = Color.white;
                break;
            case "Production":
                prodUpgrdsSelcted.SetActive(true);
                UpgradesManager.instance.UpgradeHandlers[1].UpgradesScroll.gameObject.SetActive(true);
                prodUpgrdsTiteTxt.color = Color.white;
                break;
            case "Generator":
                gemUpgrdSelec.SetActive(true);
                UpgradesManager.instance.UpgradeHandlers[2].UpgradesScroll.gameObject.SetActive(true);

                genUpgrdTitleText.color = Color.white;
                break;
        }
    }

    /// <summary>
    /// Application.Quit has no effect while running inside the Unity editor.
    /// </summary>
    public void QuitGame () 
        => Application.Quit();

}
