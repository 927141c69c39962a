using UnityEngine;

/// <summary>
/// Escape opens the menu; nothing here closes it again.
/// </summary>
public class IngameMenu : MonoBehaviour
{
    public GameObject menu;


    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            menu.SetActive(true);

    }
}
