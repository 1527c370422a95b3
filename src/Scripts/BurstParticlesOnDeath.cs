/*
 * When an EmitParticlesEvent's colour matches this object's, the object moves to the event's
 * position and emits a burst; the emitter is fetched in Start.
 */
using UnityEngine;

public class BurstParticlesOnDeath : MonoBehaviour
{
	public PlayerColour colour;

	private EllipsoidParticleEmitter emitter;

	void OnEnable()
    {
        EventManager.instance.AddListener<Floaties.Events.EmitParticlesEvent>(OnEmit);
    }

    void OnDisable()
    {
        EventManager.instance.RemoveListener<Floaties.Events.EmitParticlesEvent>(OnEmit);
    }

	public void Start()
	{
		emitter = GetComponent<EllipsoidParticleEmitter>();
	}

	void OnEmit(Floaties.Events.EmitParticlesEvent e)
	{
		if(e.colour == colour)
		{
			transform.position = e.position;
			emitter.Emit();
		}
	}
}
