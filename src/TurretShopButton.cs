/*
 * Runs the turret shop panel. It shows or hides the panel and, on the first opening, moves the
 * tutorial on. Every frame it colours the price labels by the gold available and shows an overlay
 * on every turret entry except the one chosen in build mode.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TurretShopButton : MonoBehaviour
{
    public bool displayShop = false;
    public GameObject turretShopUI;
    BuildManager buildManager;
    ScoreManager scoreManager;

    /// <summary>
    /// Text labels are taken from child components in hierarchy order; SetTurretTextColor reads
    /// indexes 0 to 2 as the 25, 100 and 200 gold entries.
    /// </summary>
    private Text[] turretTexts;
    private List<Image> overlays;
    private int gold;

    private TutorialManager tutorial;

    public GameObject[] turrets;

    private void Awake()
    {
        tutorial = FindObjectOfType<TutorialManager>();

        scoreManager = FindObjectOfType<ScoreManager>();
        turretTexts = GetComponentsInChildren<Text>();
        buildManager = FindObjectOfType<BuildManager>();

        overlays = new List<Image>();
        Image[] imgs = GetComponentsInChildren<Image>();
        foreach (Image img in imgs)
        {
            // Only Image children tagged Overlay are kept, in hierarchy order, so overlay i
            // matches BuildingSelected i in BuildManager.
            if (img.gameObject.tag == "Overlay") overlays.Add(img);
        }
    }

    public void ToggleDisplayShop()
    {

        // Both branches set timeScale to 1, so opening the shop does not pause the game.
        if (displayShop)
        {
            turretShopUI.SetActive(false);
            displayShop = false;
            Time.timeScale = 1;
        }
        else
        {
            // The tutorial moves on only when the shop is opened while OpenShop is still false,
            // which it then sets.
            if (tutorial != null && !tutorial.OpenShop)
            {
                tutorial.OpenShop = true;
                tutorial.NextDialogue();
            }
            turretShopUI.SetActive(true);
            displayShop = true;
            Time.timeScale = 1;

        }
    }

    public void Update()
    {
        SetTurretTextColor();
        SetTurretOverlay();
    }

    private void SetTurretTextColor()
    {
        gold = scoreManager.Gold;
        // Every label is reset to black each frame, then the affordable ones turn yellow; for
        // example, 120 gold colours entries 0 and 1.
        foreach (Text t in turretTexts) t.color = Color.black;

        if (gold >= 200) turretTexts[2].color = Color.yellow;
        if (gold >= 100) turretTexts[1].color = Color.yellow;
        if (gold >= 25) turretTexts[0].color = Color.yellow;


    }

    private void SetTurretOverlay()
    {
        foreach (Image img in overlays)
        {
            img.enabled = true;
        }
        // In build mode, hiding the selected building's overlay marks that entry.
        if (buildManager.buildMode) overlays[buildManager.BuildingSelected].enabled = false;
    }


}
