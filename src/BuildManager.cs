/*
 * Holds build-mode state and the selected building index, which TowerTemplate reads every frame;
 * Awake hides the TurretShopButton object, and right-clicking in build mode clears the selection.
 */
using UnityEngine;

public class BuildManager : MonoBehaviour
{
    public bool buildMode { get; private set; }
    public bool NoBuildingSelected = true;
    public int BuildingSelected;
    TowerTemplate towerTemplate;
    GameObject child;

    void Awake()
    {
        buildMode = false;
        towerTemplate = FindObjectOfType<TowerTemplate>();

        child = FindObjectOfType<TurretShopButton>().gameObject;
        child.SetActive(false);
    }

    public void SwitchBuildMode()
    {
        NoBuildingSelected = true;
        // Build mode follows the shop object's active state at the moment of the call, so this
        // must run after that object has been shown or hidden.
        if (child.activeSelf) buildMode = true; else buildMode = false;
    }

    public void EnableBuildMode()
    {
        buildMode = true;
    }

    public void DisableBuildMode()
    {
        buildMode = false;
    }

    public void SelectBuilding(int buildingID)
    {
        NoBuildingSelected = false;
        BuildingSelected = buildingID;
    }

    void Update()
    {
        GetInput();
    }

    private void GetInput()
    {
        if (buildMode && Input.GetMouseButtonDown(1))
        {
            NoBuildingSelected = true;
        }
    }
}
