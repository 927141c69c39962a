/*
 * Each frame moves this object with the mouse in world space, but snaps it onto any turret tile
 * that lies within 1.01 units of the mouse on both axes; grid rounds free movement to whole units.
 */
using UnityEngine;

public class MouseFollow : MonoBehaviour
{
    public bool active = true;
    public bool grid;
    private Vector3 mouseInput;
    private Vector3 mousePos;
    TurretTiles turretTileContainer;
    Transform[] turretTiles;

    void Awake()
    {
        turretTileContainer = FindObjectOfType<TurretTiles>();
        turretTiles = turretTileContainer.turretTiles;
    }

    void Update()
    {
        FollowMouse();
    }

    private void FollowMouse()
    {
        mouseInput = Input.mousePosition;
        // The z value is the distance from the camera at which the screen point is converted.
        mouseInput.z = 10;
        mousePos = Camera.main.ScreenToWorldPoint(mouseInput);

        CheckTurretTile();

        if(active){
            if (grid)
                transform.position = new Vector2(Mathf.Round(mousePos.x), Mathf.Round(mousePos.y));
            else
                transform.position = new Vector2(mousePos.x, mousePos.y);
        }
    }

    private void CheckTurretTile()
    {
        // active is reset every frame, so setting it from outside has no lasting effect; when
        // several tiles match, the last one wins.
        active = true;
        foreach (Transform tile in turretTiles)
        {
            if (Mathf.Abs(mousePos.x - tile.position.x) < 1.01f && Mathf.Abs(mousePos.y - tile.position.y) < 1.01f)
            {
                transform.position = tile.position;
                active = false;
            }
        }
    }
}
