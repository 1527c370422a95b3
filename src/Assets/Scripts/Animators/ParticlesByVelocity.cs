/*
 * Switches a particle system's emission rate between two constants according to the vertical
 * velocity of the Rigidbody on this object or its nearest parent.
 */
using UnityEngine;

public class ParticlesByVelocity : MonoBehaviour
{
    public ParticleSystem particles;
    Rigidbody rb;
    public float lowRate;
    public float highRate;
    ParticleSystem.EmissionModule emission;
    ParticleSystem.MinMaxCurve rate;

    void Start()
    {
        rb = GetComponentInParent<Rigidbody>();
        emission = particles.emission;

        rate = new ParticleSystem.MinMaxCurve();
        rate.mode = ParticleSystemCurveMode.Constant;
        rate.constantMax = lowRate;
        emission.rate = rate;
    }
        
    void FixedUpdate ()
    {
        if(rb)
        {
            // Rising faster than 0.2 units per second uses highRate, and anything slower, resting
            // or falling uses lowRate.
            rate.constantMax = rb.velocity.y > 0.2f ? highRate : lowRate;
            emission.rate = rate;
        }
    }
}
