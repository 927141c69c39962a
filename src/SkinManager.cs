using UnityEngine;

public class SkinManager : MonoBehaviour
{
    [Header("Turrets and skins")]
    public GameObject[] turrets;
    public Sprite[] skins;
    public Sprite[] defaultSkins;
    

    void Start()
    {
        // Seeds "Current" + turret name with the turret's own name, so a first run shows the
        // default sprite. Default sprites need names matching the turrets, and containing "Basic",
        // to be found in defaultSkins.
        foreach (GameObject turret in turrets)
        {
            //if no skin has been chosen yet then use the default one
            if (!PlayerPrefs.HasKey("Current" + turret.name))
            {
                PlayerPrefs.SetString("Current" + turret.name, turret.name);
            }
        }
    }

    void Update()
    {

    }

    public Sprite findSprite(string name, Sprite[] table)
    {
        // Exact name match; the first hit wins, and null comes back when no sprite has the name.
        foreach(Sprite skin in table)
        {
            if (skin.name == name)
            {
                return skin;
            }
        }
        return null;
    }
    //Gives us a random character and a random skin for that character Gets called when finishing a level
    public void GiveRandomSkin()
    {
        string[] turret = {"BasicTurret", "BasicGoldTurret", "BasicGemTurret"};
        // Random.Range with ints excludes the upper bound, so each of the three names can be
        // picked. skins must not be empty.
        string turretName = turret[Random.Range(0, turret.Length)];

        // The "Skins" key holds a comma-separated list of names, so skin names must not contain
        // commas. A repeated name is appended again.
        if(PlayerPrefs.HasKey(turretName + "Skins"))
            PlayerPrefs.SetString(turretName + "Skins", PlayerPrefs.GetString(turretName + "Skins") + "," + skins[Random.Range(0, skins.Length)].name);
        else
            PlayerPrefs.SetString(turretName + "Skins", skins[Random.Range(0, skins.Length)].name);
    }

    //Adds the skin to the character's skins in the prefs
    public void SaveSkin(Sprite sprite, string turret)
    {
        if (PlayerPrefs.HasKey(turret + "Skins"))
            PlayerPrefs.SetString(turret + "Skins", PlayerPrefs.GetString(turret + "Skins") + "," + sprite.name);
        else
            PlayerPrefs.SetString(turret + "Skins", sprite.name);

        print(sprite.name + " " + turret);
    }
}
