using UnityEngine;

/// <summary>
/// Holds no state; both Unity callbacks are empty.
/// </summary>
public class MonsterHealth : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
