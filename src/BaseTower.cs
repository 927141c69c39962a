/*
 * On Awake, turns each serialized TowerType into a Tower record stored in allTowers under its
 * array index, so index i names the same tower in both collections.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseTower : MonoBehaviour
{
    [SerializeField]
    TowerType[] allTowerTypes = null;

    [HideInInspector]
    public Dictionary<int, Tower> allTowers = new Dictionary<int, Tower>();

    void Awake()
    {
        for (int i = 0; i < allTowerTypes.Length; i++)
        {
            TowerType tType = allTowerTypes[i];
            Tower tower = new Tower(i, tType.buildingName, tType.towerCost, tType.constructionTime);
            allTowers[i] = tower;
        }
    }
}
