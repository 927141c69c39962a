/*
 * Turns the mouse's height on screen into a pain value and shows it by sliding a pointer
 * horizontally. Pressing Space stores the value, times 10, and loads the area scene.
 */
using UnityEngine;
public class PijnMeting : MonoBehaviour
{
    [SerializeField] private GameObject pointer = null;

    private float painValue = 0;
    private PainManager painManager;
    private SceneLoaderAsync sceneLoader;

    private void Awake()
    {
        painManager = FindObjectOfType<PainManager>();
        sceneLoader = FindObjectOfType<SceneLoaderAsync>();
    }

    private void Update()
    {
        // The fraction is capped at 0.935, so stored values run from 0 to 9.35. For example, half
        // the screen height gives 0.5, a pointer x of 0.25, and a stored value of 5.
        painValue = Mathf.Clamp(Input.mousePosition.y / Screen.height, 0f, 0.935f);
        pointer.transform.position = new Vector3(painValue * 7.5f - 3.5f, 2.5f, 0);

        if (Input.GetKeyDown(KeyCode.Space))
        {
            painValue *= 10;
            painManager.StorePainValue(painValue);
            sceneLoader.LoadScene("PainAreaScene");
        }
    }
}
