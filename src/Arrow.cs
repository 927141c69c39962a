/*
 * Pulses the sprite's alpha between 0.5 and 1 in a three-second cycle on unscaled time, so it
 * keeps pulsing while the game is paused.
 */
using UnityEngine;
public class Arrow : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        PulseAlpha();
    }

    void PulseAlpha()
    {
        Color color = spriteRenderer.color;

        color.a = 0.5f + Mathf.PingPong(Time.unscaledTime / 3, .5f);

        spriteRenderer.color = color;
    }
}
