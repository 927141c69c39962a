using UnityEngine;

/// <summary>
/// Data asset for a hero that a button hands to HeroManager.SetHero.
/// </summary>
public class Hero : ScriptableObject
{
}
