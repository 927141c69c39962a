/*
 * At Awake, collects every Transform under this object except its own, including nested ones, as
 * tile slots. It also collects every SpriteRenderer on this object and its children.
 */
using System.Collections.Generic;
using UnityEngine;

public class TurretTiles : MonoBehaviour
{
    [HideInInspector]
    public Transform[] turretTiles;
    [HideInInspector]
    public SpriteRenderer[] tileSprites;

    private void Awake()
    {
        List<Transform> trans = new List<Transform>(GetComponentsInChildren<Transform>());
        trans.Remove(this.transform);
        turretTiles = trans.ToArray();

        tileSprites = GetComponentsInChildren<SpriteRenderer>();
    }
}
