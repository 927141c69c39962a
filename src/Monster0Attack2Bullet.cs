using UnityEngine;

public class Monster0Attack2Bullet : MonoBehaviour
{
    public GameObject Bullet1;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.T))
        {
            // Each T press spawns one Bullet1 here, unrotated.
            Instantiate(Bullet1, transform.position, Quaternion.identity);
        }

    }
}
