/*
 * Moves the alpha of this object's Image toward a target of 0 or 1, falling back to its Tilemap
 * and then its SpriteRenderer when there is no Image. Start picks the component and caches its
 * color. Another script must call UpdateFade each frame after Start; each call lerps the cached
 * alpha and writes it back through UpdateColor. Once the alpha is within 0.025 of the target, it
 * snaps to 0 or 1 and FinishedFading returns true.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

public class Fade : MonoBehaviour
{
    public float FadeRate;
    public float targetAlpha;
    private Image image;
    private Tilemap tileMap;
    private SpriteRenderer sprite;

    private Color color;

    private bool fadeSet = false;
    private bool fadeCompleted = false;
    private void Start()
    {
        image = GetComponent<Image>();

        if (image == null)
        {
            tileMap = GetComponent<Tilemap>();
            sprite = GetComponent<SpriteRenderer>();
            if(tileMap == null)
                color = sprite.color;
            else
                color = tileMap.color;
        }
        else
            color = image.color;
        // Only exactly 0 or 1 arms the fade. Any other value logs an error and leaves fadeSet
        // false, so FinishedFading stays false unless FadeIn or FadeOut is called later.
        if (targetAlpha == 1)
            FadeIn();
        else if (targetAlpha == 0)
            FadeOut();
        else
            Debug.LogError("Invalid targetAlpha for fade, select 0 or 1");
    }

    private void UpdateColor()
    {
        if (image == null && tileMap == null)
            sprite.color = color;
        else if (image == null)
            tileMap.color = color;
        else
            image.color = color;
    }

    public void UpdateFade()
    {
        Color newColor = color;
        float dif = Mathf.Abs(newColor.a - targetAlpha);
        if (dif > 0.025f){
            // Each step covers a fraction of the remaining gap, so the fade slows near the end;
            // with FadeRate 2 and deltaTime 0.02, alpha 1 moves to 0.96 toward 0.
            newColor.a = Mathf.Lerp(newColor.a, targetAlpha, FadeRate * Time.deltaTime);
            color = newColor;
            UpdateColor();
        }
        else if (fadeSet){
            fadeCompleted = true;
            if (color.a < 0.5f)
                newColor.a = 0;
            else
                newColor.a = 1;
            color = newColor;
            UpdateColor();
        }
    }

    public bool FinishedFading()
    {
        return fadeCompleted;
    }
    
    public void FadeOut()
    {
        fadeSet = true;
        targetAlpha = 0;
    }

    public void FadeIn()
    {
        fadeSet = true;
        targetAlpha = 1;
    }
}
