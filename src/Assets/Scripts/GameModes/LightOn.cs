/*
 * Fades a cone's tint alpha in from zero and, if a spotlight is set, raises its intensity to 4, in
 * steps of 0.05 every 0.1 seconds. TurnOn starts this at once when the component is active and
 * enabled. Otherwise it sets a flag that Start checks.
 */
using UnityEngine;
using System.Collections;

public class LightOn : MonoBehaviour
{
    public Renderer cone;
    public Light spotlight;
    bool turnOnLater;

	void Start ()
    {
        if(turnOnLater)
            StartCoroutine(TurnLight());
	}

    public void TurnOn()
    {
        if(isActiveAndEnabled)
            StartCoroutine( TurnLight() );
        else 
            turnOnLater = true;
    }
    

    IEnumerator TurnLight()
    {
        cone.gameObject.SetActive(true);

        float intensity = 4f;
        Material m = cone.material;
        Color c = m.GetColor("_TintColor");
        // The tint alpha read above is the target, so the cone starts fully transparent.
        m.SetColor("_TintColor", new Color(c.r,c.g,c.b,0f));

        WaitForSeconds wait = new WaitForSeconds(0.1f);
        if(spotlight != null)
        {
            // Stepping continues until both values reach their targets, and each may overshoot by
            // less than 0.05.
            while(spotlight.intensity < intensity || m.GetColor("_TintColor").a < c.a)
            {
                if(spotlight.intensity < intensity)
                    spotlight.intensity += 0.05f;
                if(m.GetColor("_TintColor").a < c.a)
                    m.SetColor("_TintColor", m.GetColor("_TintColor") + new Color(0,0,0,0.05f));
                yield return wait;
            }
        }
        else
        {
            while(m.GetColor("_TintColor").a < c.a)
            {
                m.SetColor("_TintColor", m.GetColor("_TintColor") + new Color(0,0,0,0.05f));
                yield return wait;
            }
        }
    }
}
