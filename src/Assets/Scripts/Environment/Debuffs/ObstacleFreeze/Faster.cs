/*
 * Raises the game's time scale toward speedUp for duration real seconds, then sets it back to 1.
 */
using UnityEngine;

public class Faster : MyDebuff
{
    float endTime;

    public float duration = 4;
    public float speedUp = 1;

    public void Update()
    {
        // The timeScale check freezes the countdown while the game is paused at zero. Lerping by
        // unscaled delta eases in, closing about 1.7% of the gap per frame at 60 fps.
        if (active && Time.timeScale > 0)
        {
            endTime -= Time.unscaledDeltaTime;
            Time.timeScale = Mathf.Lerp(Time.timeScale, speedUp, Time.unscaledDeltaTime);

            if (endTime <= 0)
                SpeedDown();
        }
    }

    public override void ActivateDebuff()
    {
        SpeedUp();
    }

    void SpeedDown()
    {
        active = false;
        Time.timeScale = 1;
    }

    void SpeedUp()
    {
        active = true;
        endTime = duration;
    }
}
