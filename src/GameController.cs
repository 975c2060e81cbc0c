/*
 * Runs the core loop. Start builds a fresh GameData and then sets up the upgrade manager. Update
 * redraws the three counters and adds per-second production scaled by frame time, and SpawnHuman
 * adds one click's worth. Click power and production are recomputed on every call from the level
 * lists and the base-power arrays of UpgradesManager handlers 0 and 1, so level or prestige
 * changes take effect at once.
 */
using TMPro;
using UnityEngine;
using BreakInfinity;

public class GameController : MonoBehaviour {
    public static GameController instance;
    [SerializeField] private TextMeshProUGUI HumansText;
    [SerializeField] private TextMeshProUGUI humanClickPowerText;
    [SerializeField] private TextMeshProUGUI humansPerSecTxt;
    public GameData gameData;

    void Awake () {
        instance = this;
    }

    public BigDouble ClickPower () {
        BigDouble clickPow = 1;

        // Click power is 1 plus each power times its level; e.g. click upgrade 1 (power 3) at
        // level 2, with nothing else, gives 1 + 3*2 = 7 per click.
        for (int i = 0; i < gameData.clickUpgradeLevel.Count; i++)
            clickPow += UpgradesManager.instance.UpgradeHandlers[0].UpgradesBasePower[i] * gameData.clickUpgradeLevel[i];

        return clickPow;
    }

    public BigDouble HumansPerSecond () {
        BigDouble humansPerSec = 0;

        // Bought and generator-made levels count alike; e.g. upgrade 1 (power 2) at 3 levels with
        // 2 energy gives 2*3*3 = 18 per second.
        for (int i = 0; i < gameData.productionUpgradeLevel.Count; i++)
            humansPerSec += UpgradesManager.instance.UpgradeHandlers[1].UpgradesBasePower[i] * (gameData.productionUpgradeLevel[i] + gameData.prodUpgrdsGenerated[i]);

        return humansPerSec * PrestigeManager.presManager.PrestigeEffect();
    }

    public BigDouble UpgradesPerSec (int index) {
        return UpgradesManager.instance.UpgradeHandlers[2].UpgradesBasePower[index] * gameData.genUpgrdsLvls[index];
    }

    void Start () {
        // GameData must exist before StartUpgradeManager runs, since that method reads and pads
        // these lists.
        gameData = new GameData();
        UpgradesManager.instance.StartUpgradeManager();
    }

    void Update () {
        HumansText.text = $"{gameData.humans:F0} HUMANS";
        humanClickPowerText.text = $"+ {ClickPower()} Humans";
        humansPerSecTxt.text = $"{HumansPerSecond():F0} Humans/second";

        // Multiplying by deltaTime keeps the rate per second at any frame rate; the texts above
        // show the total from before this frame's gain.
        gameData.humans += HumansPerSecond() * Time.deltaTime;

        // Generator i feeds production upgrade i; e.g. generator 0 at level 2 (power 1) adds 2
        // production levels per second.
        for (int i = 0; i < gameData.productionUpgradeLevel.Count; i++)
            gameData.prodUpgrdsGenerated[i] += UpgradesPerSec(i) * Time.deltaTime;

    }

    public void SpawnHuman () 
        => gameData.humans += ClickPower();



}
