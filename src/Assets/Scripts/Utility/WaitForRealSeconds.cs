using UnityEngine;
/// <summary>
/// Waits for real seconds regardless of time scale.
/// </summary>
public class WaitForRealSeconds : CustomYieldInstruction
{
    private float time;
    public WaitForRealSeconds(float seconds)
    {
        time = Time.realtimeSinceStartup + seconds;
    }
    
    public override bool keepWaiting
    {
        get
        {
            // realtimeSinceStartup ignores Time.timeScale, so the wait still ends while the game
            // is paused at scale 0.
            return Time.realtimeSinceStartup <= this.time;
        }
    }
}
