/*
 * Adds up deltaTime across Update calls. Once the duration is reached it sets Finished and
 * restarts the count, but Finished stays true until the caller clears it.
 */
using UnityEngine;

public class Timer
{
    private float duration;
    private float durationCounter;
    public bool Finished;

    public Timer(float duration)
    {
        this.duration = duration;
    }

    public void Update()
    {
        durationCounter += Time.deltaTime;

        if(durationCounter >= duration)
        {
            Finished = true;
            durationCounter = 0f;
        }
    }
}
