/*
 * Holds a list of turret skin sprites set in the inspector, with no behaviour of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class Rewards : MonoBehaviour
{
    public List<Sprite> turretsSkins;
}
