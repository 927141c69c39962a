using UnityEngine;

/// <summary>
/// Data asset for one kind of tower, assigned in BaseTower's Inspector list, which turns each into a
/// Tower.
/// </summary>
public class TowerType : ScriptableObject
{
    public string buildingName;
    public TowerCost[] towerCost;
    public float constructionTime;

    /// <summary>
    /// One cost entry of a tower; the scripts only hand the list on.
    /// </summary>
    [System.Serializable]
    public class TowerCost
    {
    }
}
