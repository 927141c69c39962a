/*
 * Holds the selected Hero, which only SetHero can change.
 */
using UnityEngine;

public class HeroManager : MonoBehaviour
{
    public Hero HeroSelected { get; private set; }

    public void SetHero(Hero hero) { HeroSelected = hero; }

}
