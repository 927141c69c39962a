using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Raises the selected turret's level up to MAX_LEVEL, then swaps it for the next prefab in list
/// for TURRET_COST gold.
/// </summary>
public class UpgradePanel : MonoBehaviour
{
    public TurretScript currentTurret;                              //The current turret that is being upgraded.
    /// <summary>
    /// Order must match the indices set in Restart: 0 BasicTurret, 1 BasicGoldTurret, 2
    /// BasicGemTurret.
    /// </summary>
    public GameObject[] list = new GameObject[3];                   //The list to hold the next target turrets.
    private SkinManager skinManager;
    private ScoreManager score;
    public int currentTurretUpgrade;                                //Hold the count of the next target turret.

    private static int MAX_LEVEL = 5;                               //This is how many times you can upgrade a turret.
    /// <summary>
    /// level / 2 in the cost formula is integer division, so the cost steps every two levels:
    /// levels 0–1 cost 10, 2–3 cost 20, 4–5 cost 30.
    /// </summary>
    private static float UPGRADE_COST = 10f;                        //This is the base cost to upgrade a turret.
    private static float TURRET_COST = 50f;                         //This is the price required to upgrade to a new Turret (Not Level!)

    void Start()
    {
        score = FindObjectOfType<ScoreManager>();                   // Find an ScoreManager. Which we will use to get Gold.
        skinManager = FindObjectOfType<SkinManager>();              // Find the skin manager. Which we will use to get the skin from the manager.
    }

    void Update() 
    {
          
    }

    //We execute this when we open the upgrade panel, this will be the default state of the panel.
    public void Restart()
    {
        // We are picking the turret that is currently picked to know what is the next possible turret to upgrade to.
        if (currentTurret.gameObject.name == "BasicTurret")
        {
            // Matching is by exact name, so a copy keeps this mapping only if its "(Clone)" suffix
            // is stripped, as UpgradeTurret does.
            currentTurretUpgrade = 0;
        }

        else if (currentTurret.gameObject.name == "BasicGoldTurret")
        {
            currentTurretUpgrade = 1;
        }

        else if (currentTurret.gameObject.name == "BasicGemTurret")
        {
            currentTurretUpgrade = 2;
        }

        // Sets the base cost of our upgrade in the bottom Text Box.
        gameObject.GetComponentInChildren<Text>().text = "Upgraden kost: " + Mathf.RoundToInt(UPGRADE_COST * (1 + currentTurret.level / 2)) + " goud";

        // If our turret level is max change the text in the bottom Text Box to 'Upgrade naar de volgende kannon: ' + TURRET_COST + ' goud'.
        if (currentTurret.level >= MAX_LEVEL  && currentTurretUpgrade < list.Length - 1)
        {
            gameObject.GetComponentInChildren<Text>().text = "Upgrade naar de volgende kannon: " + TURRET_COST + " goud";
        }

        // If our turret has been max upgraded and there are no more possible upgrades change the text in the bottom Text Box to 'Maximaal geüpgraded'.
        else if (currentTurretUpgrade >= list.Length - 1 && !(currentTurret.level < MAX_LEVEL))
        {
            gameObject.GetComponentInChildren<Text>().text = "Maximaal geüpgraded";
        }
    }

    // Tells whether the mouse pointer is over a UI element.
    public bool IsMouseOver()
    {
        // Needs an active EventSystem in the scene.
        return EventSystem.current.IsPointerOverGameObject();
    }

    public void UpgradeTurret()
    {
        // If our turret has been max upgraded, then we should be able to upgrade to a new turret for TURRET_COST gold. This way we will be able to progress.
        if (currentTurret.level >= MAX_LEVEL && currentTurretUpgrade < list.Length - 1 && score.Gold >= TURRET_COST)
        {
            //If we can pay the required gold, it is subtracted from our inventory.
            if (score.SubtractGold((int)TURRET_COST))
            {
                //We are making a temporary GameObject that holds the next upgrade options.
                GameObject upgrade = Instantiate(list[currentTurretUpgrade + 1]);
                // Instantiate appends "(Clone)" to the name. Resetting it keeps the name checks in
                // Restart and the "Current" + name skin key working.
                upgrade.name = list[currentTurretUpgrade + 1].name;

                if (PlayerPrefs.HasKey("Current" + upgrade.name))
                {
                    string str = PlayerPrefs.GetString("Current" + upgrade.name);
                    // Names containing "Basic" are default sprites found in defaultSkins; any
                    // other chosen skin is looked up in skins.
                    if (str.Contains("Basic"))
                    {
                        upgrade.GetComponent<SpriteRenderer>().sprite = skinManager.findSprite(str, skinManager.defaultSkins);
                    }
                    else
                    {
                        upgrade.GetComponent<SpriteRenderer>().sprite = skinManager.findSprite(str, skinManager.skins);
                    }
                }
                

                // We are changing the position of the GameObject to our current turret position.
                upgrade.transform.position = currentTurret.transform.position;

                // Now we destroy the old turret.
                Destroy(currentTurret.gameObject);

                // Disable the upgrade panel
                gameObject.SetActive(false);
                return;                             //The turret has been replaced, so nothing else is upgraded.
            }
        }

        // If there are no more upgrades available, tell the player that the max level has been reached.
        else if (currentTurretUpgrade >= list.Length - 1 && !(currentTurret.level < MAX_LEVEL)) { gameObject.GetComponentInChildren<Text>().text = "Maximaal geüpgraded"; }

        // We need to make sure the current turret is not the max level. If it is we want to upgrade the turret and not the next possible turret.
        if (currentTurret.level < MAX_LEVEL && !(score.Gold < Mathf.RoundToInt((UPGRADE_COST * (1 + currentTurret.level / 2)))) && score.SubtractGold(Mathf.RoundToInt(UPGRADE_COST * (1 + currentTurret.level / 2))))
        {
            // We add in our upgrade cost that we can see in the bottom text box. We are doing this, because the  cost increases as the turret-level goes higher.
            // This is done by deviding our level.

            // Upgrade the turret, in our script.
            currentTurret.range++;
            // Each level adds 1 range, 0.05 less cooldown and 0.07 bullet speed. From level 0 to 5
            // that totals +5, -0.25 and +0.35.
            currentTurret.cooldown -= 0.05f;
            currentTurret.bulletSpeed += 0.07f;
            currentTurret.level++;

            // Updating the text that shows the cost of our turret upgrade.
            // We are doing this, because the cost increases as the turret-level goes higher.
            // This is done by deviding our level.
            gameObject.GetComponentInChildren<Text>().text = "Upgraden kost: " + Mathf.RoundToInt((UPGRADE_COST * (1 + currentTurret.level / 2))) + " goud";

            // This again checks if we have reached the max level of the turret we currently have.
            // Because we have upgraded the turret. So we can upgrade to the next possible turret and not our current one.
            if (currentTurret.level >= MAX_LEVEL && currentTurretUpgrade < list.Length - 1)
            {
                gameObject.GetComponentInChildren<Text>().text = "Upgrade naar de volgende kannon: " + TURRET_COST + " goud";
            }

            else if (currentTurretUpgrade >= list.Length - 1 && !(currentTurret.level < MAX_LEVEL))
            {
                gameObject.GetComponentInChildren<Text>().text = "Maximaal geüpgraded";
            }
        }
    }
}
