/// <summary>
/// Plain record of one tower type, built by BaseTower: index, name, cost entries and construction
/// time.
/// </summary>
public class Tower
{
    public int towerID;
    public string towerName;
    public TowerType.TowerCost[] towerCost;
    public float constructionTime;

    public Tower(int id, string name, TowerType.TowerCost[] cost, float time)
    {
        towerID = id;
        towerName = name;
        towerCost = cost;
        constructionTime = time;
    }
}
