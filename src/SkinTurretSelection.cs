using UnityEngine;
using UnityEngine.UI;

public class SkinTurretSelection : MonoBehaviour
{
    [Header("Turrets")]
    public GameObject[] turrets;
    private GameObject selectedTurret;
    
    [Header("Skin Prefab")]
    public GameObject skinPrefab;


    SkinManager skinManager;
    // Start is called before the first frame update
    void Start()
    {
        skinManager = FindObjectOfType<SkinManager>();
        //sets the alpha of the buttons and gets the skin that was selected
        foreach (GameObject tur in turrets)
        {
            // Half-grey and half-transparent marks a turret button as not selected; SelectTurret
            // sets the chosen one to full white.
            tur.GetComponent<Image>().color = new Color(.5f,.5f,.5f,.5f);

            //if we have played before then set the sprite
            if (PlayerPrefs.HasKey("Current" + tur.name))
            {
                string str = PlayerPrefs.GetString("Current" + tur.name);
                // Names with "Basic" come from defaultSkins, all others from skins.
                if (str.Contains("Basic"))
                {
                    tur.GetComponent<Image>().sprite = skinManager.findSprite(str, skinManager.defaultSkins);
                }
                else
                {
                    tur.GetComponent<Image>().sprite = skinManager.findSprite(str, skinManager.skins);
                }
                
            }
        }
    }

    //function to be called when turret button gets pressed
    public void SelectTurret(GameObject tur)
    {
        //If we pressed the same turret do nothing
        if (tur == selectedTurret)
            return;
        //If already one is selected reset its alpha
        if (selectedTurret != null)
        {
            selectedTurret.GetComponent<Image>().color = new Color(.5f, .5f, .5f, .5f);
        }

        //We are choosing a new turret
        selectedTurret = tur;

        //Set the alpha so we can see we have picked this turret
        selectedTurret.GetComponent<Image>().color = new Color(1, 1, 1, 1);

        //destroy the current skins
        GameObject go;
        // Only active children are destroyed, so inactive children of Content survive each
        // rebuild. Destroy takes effect at the end of the frame.
        foreach (Transform child in GameObject.Find("Content").transform)
        {
            if(child.gameObject.activeSelf)
                Destroy(child.gameObject);
        }

        //Make the default skin UI component
        go = Instantiate(skinPrefab);
        // Needs an active object named Content, since GameObject.Find skips inactive ones.
        go.transform.SetParent(GameObject.Find("Content").transform);
        // The default entry is named after the turret, so SelectSkin stores the turret name and
        // looks it up in defaultSkins when it contains "Basic".
        go.name = selectedTurret.name;
        go.SetActive(true);
        go.GetComponentInChildren<Text>().text = "Default";
        // GetComponentsInChildren lists the object itself first, so index 1 assumes the prefab's
        // second Image is the skin preview.
        go.GetComponentsInChildren<Image>()[1].sprite = skinManager.findSprite(selectedTurret.name, skinManager.defaultSkins);

        //If there is an entry for the selected turret then make the skins for that turret
        if (PlayerPrefs.HasKey(selectedTurret.name + "Skins"))
        {
            string str = PlayerPrefs.GetString(selectedTurret.name + "Skins");
            // Splits the comma list saved by SkinManager; a name saved twice gives two entries.
            string[] strings = str.Split(","[0]);

            foreach (string s in strings)
            {
                go = Instantiate(skinPrefab);
                go.transform.SetParent(GameObject.Find("Content").transform);
                go.name = s;
                go.SetActive(true);
                go.GetComponentInChildren<Text>().text = s;
                go.GetComponentsInChildren<Image>()[1].sprite = skinManager.findSprite(s, skinManager.skins);
            }
        }
    }

    //function to be called when skin gets pressed
    public void SelectSkin(GameObject skin)
    {
        print(skin.name);
        // Needs a turret selected first; selectedTurret is null until SelectTurret runs.
        PlayerPrefs.SetString("Current" + selectedTurret.name, skin.name);

        //If we pressed the default one we will need to pass the default list.
        if(skin.name.Contains("Basic"))
        {
            selectedTurret.GetComponent<Image>().sprite = skinManager.findSprite(skin.name, skinManager.defaultSkins);
        }
        else
            selectedTurret.GetComponent<Image>().sprite = skinManager.findSprite(skin.name, skinManager.skins);
    }
}
