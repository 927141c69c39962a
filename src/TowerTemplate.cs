/*
 * Drives the placement ghost for building: each frame it copies BuildManager's mode and selection
 * and shows the template only when both are set. In build mode it also hides the template over UI,
 * tints it by placement validity and highlights the turret tiles. A left click on a valid spot
 * instantiates the selected prefab at the template, applies any saved skin and deducts gold from
 * ScoreManager. BuildManager and BaseTower must sit on the same GameObject.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;

public class TowerTemplate : MonoBehaviour
{
    [SerializeField]
    GameObject buildingTemplate = null;

    [SerializeField]
    GameObject[] buildingPrefab = null;

    [SerializeField]
    LayerMask buildingMask = new LayerMask();

    [SerializeField]
    Color goodPlacementColor = Color.black;

    [SerializeField]
    Color badPlacementColor = Color.black;

    [SerializeField]
    Color turretTileStandard = Color.black;

    [SerializeField]
    Color turretTileHighlighted = Color.black;

    [SerializeField]
    private Tilemap tilemap = null;

    TurretTiles turretTileContainer;
    SpriteRenderer[] tileSprites;
    BuildManager buildManager;
    BaseTower baseTower;
    ResourceManager resourceManager;
    ScoreManager scoreManager;
    SkinManager skinManager;

    SpriteRenderer templateSprite;
    Transform templateTransform;
    TutorialManager tutorial;

    bool buildModeActive = false;
    bool noBuildingSelected = true;
    /// <summary>
    /// Overwritten from BuildManager every frame, so values set here or through SetBuildingSelected
    /// last only until the next Update.
    /// </summary>
    public int buildingSelected = 0;

    void Awake()
    {
        tutorial = FindObjectOfType<TutorialManager>();
        buildManager = GetComponent<BuildManager>();
        baseTower = GetComponent<BaseTower>();
        skinManager = FindObjectOfType<SkinManager>();
        resourceManager = FindObjectOfType<ResourceManager>();
        scoreManager = FindObjectOfType<ScoreManager>();

        templateSprite = buildingTemplate.GetComponent<SpriteRenderer>();
        templateTransform = buildingTemplate.GetComponent<Transform>();
    }

    void Start()
    {
        turretTileContainer = FindObjectOfType<TurretTiles>();
        tileSprites = turretTileContainer.tileSprites;
    }

    void Update()
    {
        UpdateBuildMode();

        // With build mode off, nothing below runs, so the tile colours keep whatever was last set.
        if (buildModeActive == false)
            return;

        CheckForDisable();
        SetTemplateColor();
        SetTurretTileColor();
        GetInput();
    }

    private void UpdateBuildMode()
    {
        buildModeActive = buildManager.buildMode;
        buildingSelected = buildManager.BuildingSelected;
        noBuildingSelected = buildManager.NoBuildingSelected;

        if (buildModeActive == false || noBuildingSelected)
            buildingTemplate.SetActive(false);
        else if (buildModeActive == true && noBuildingSelected == false)
            buildingTemplate.SetActive(true);
    }

    private void CheckForDisable()
    {
       // Hiding the template over UI also makes CanPlaceBuilding false and resets the tile
       // colours, so clicks on UI never place a turret.
       if (MouseOverUI())
            buildingTemplate.SetActive(false);
        else if (buildModeActive == true && noBuildingSelected == false)
            buildingTemplate.SetActive(true);
    }

    private bool MouseOverUI()
    {
        // Needs an EventSystem in the scene; returns true when the pointer is over one of its
        // objects, such as UI.
        return UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject();
    }

    private void SetTemplateColor()
    {
        if (CanPlaceBuilding()) 
            templateSprite.color = goodPlacementColor;
        else
            templateSprite.color = badPlacementColor;
    }

    private void SetTurretTileColor()
    {
        Color color;

        if (buildingTemplate.activeSelf)
            color = turretTileHighlighted;
        else
            color = turretTileStandard;

        foreach(SpriteRenderer sprite in tileSprites)
        {
            sprite.color = color;
        }
    }

    private void GetInput()
    {
        if(Input.GetMouseButtonDown(0))
        {
            if(CanPlaceBuilding()) PlaceBuilding();
        }
        if(Input.GetKeyDown(KeyCode.U))
        {
            // Pressing U adds 50 gold through ResourceManager, independent of the placement
            // checks.
            resourceManager.AddResource(ResourceType.Gold, 50);
        }
    }

    private bool CanPlaceBuilding()
    {
        // Evaluated left to right, so the resource lookup runs even when the template is hidden.
        if(HasEnoughResources() && ValidBuildLocation() && buildingTemplate.activeSelf)
        {
            return true;
        }
        return false;
    }

    private bool HasEnoughResources()
    {
        // buildingSelected must be a key of allTowers, or the dictionary indexer throws.
        Tower tower = baseTower.allTowers[buildingSelected];
        float gold = scoreManager.Gold;
        float towerCost = 0;

        // Cost by index: 0 costs 25, 1 costs 100, 2 costs 200, and any other index costs 0; e.g.
        // index 1 with 80 gold fails. PlaceBuilding charges from the same table, so both must
        // change together.
        if (buildingSelected == 0) towerCost = 25;
        else if (buildingSelected == 1) towerCost = 100;
        else if (buildingSelected == 2) towerCost = 200;

        if (gold >= towerCost)
        {
            return true;
        }
        return false;
    }

    private bool ValidBuildLocation()
    {
        // Physics2D takes Vector2 values, so the z offset and the z part of the direction are
        // dropped on conversion.
        Vector3 origin = new Vector3(templateTransform.position.x, templateTransform.position.y, templateTransform.position.z - 5);
        Debug.DrawRay(origin, templateTransform.forward, Color.yellow);
        RaycastHit2D hit = Physics2D.Raycast(origin, templateTransform.forward, Mathf.Infinity, buildingMask);

        // A hit tagged Turret means the spot is taken; otherwise only a hit on layer 8 allows
        // building, and no hit refuses it.
        if(hit.collider != null)
        {
            if (hit.collider.tag == "Turret")
            {
                return false;
            }
            else if (hit.collider.gameObject.layer == 8)
            {
                return true;
            }
        }
        return false;
    }

    private void PlaceBuilding()
    {
        // Marks the tutorial's placement step once, and is skipped when the scene has no
        // TutorialManager.
        if (tutorial != null && !tutorial.PlaceTurret)
            tutorial.PlaceTurret = true;

        GameObject newBuilding = Instantiate(buildingPrefab[buildingSelected], templateTransform.position, Quaternion.identity);
        // Renaming to the prefab's name drops Unity's "(Clone)" suffix, so the PlayerPrefs key
        // "Current" plus the name matches the saved skin.
        newBuilding.name = buildingPrefab[buildingSelected].name;
        
        // change turret skin if saved
        if (PlayerPrefs.HasKey("Current" + newBuilding.name))
        {
            string skinName = PlayerPrefs.GetString("Current" + newBuilding.name);
            // Names containing Basic are looked up in defaultSkins, and all others in skins.
            if (skinName.Contains("Basic"))
            {
                newBuilding.GetComponent<SpriteRenderer>().sprite = skinManager.findSprite(skinName, skinManager.defaultSkins);
            }
            else
            {
                newBuilding.GetComponent<SpriteRenderer>().sprite = skinManager.findSprite(skinName, skinManager.skins);
            }
        }

        // Deducts the same per-index cost that HasEnoughResources checked; any other index costs
        // nothing.
        if (buildingSelected == 0)
        {
            scoreManager.SubtractGold(25);
        }
        else if (buildingSelected == 1)
        {
            scoreManager.SubtractGold(100);
        }
        else if (buildingSelected == 2)
        {
            scoreManager.SubtractGold(200);
        }
    }

    public void SetBuildingSelected(int index)
    {
        buildingSelected = index;
    }
}
