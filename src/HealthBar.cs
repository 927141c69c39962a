/*
 * Sets the bar's x scale to a health fraction; a size of zero or below destroys the whole health
 * bar object.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour
{
    public Transform bar;

    
    public void SetSize(float size)
    {
        if (size > 0.0f)
        {
            bar.transform.localScale = new Vector3(size, 1.0f);
        }
        else
        {
            Destroy(this.gameObject);
            bar.transform.localScale = new Vector3(0.0f, 1.0f);
        }
        
    }
}
