/*
 * Each frame, while active, moves this object to the mouse's world position at distance 10 from
 * the camera, with z set to 0; grid rounds it to whole units.
 */
using UnityEngine;

public class PointerFollower : MonoBehaviour
{
    public bool active = true;
    public bool grid;
    private Vector3 mouseInput;
    private Vector3 mousePos;

    void Update()
    {
        FollowMouse();
    }

    private void FollowMouse()
    {
        mouseInput = Input.mousePosition;
        mouseInput.z = 10;
        mousePos = Camera.main.ScreenToWorldPoint(mouseInput);

        if(active){
            if (grid)
                transform.position = new Vector2(Mathf.Round(mousePos.x), Mathf.Round(mousePos.y));
            else
                transform.position = new Vector2(mousePos.x, mousePos.y);
        }
    }
}
