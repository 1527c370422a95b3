/*
 * Pooled child object that hangs from a player's Rigidbody on a hinge joint, carries a
 * PlayerColour and takes its materials from the matching per-colour array. Setup attaches and
 * colours it. When its trigger meets an Obstacle of another colour, Remove raises the particle and
 * life-lost events, resets the joint and returns the object to the pool. A Recolourer of another
 * colour switches its colour through Recolour.
 */
using System;
using UnityEngine;
using Floaties.Events;

public class Child : PoolableObject {

    [Serializable]
    public class ColouredParticles : LinkedLists<PlayerColour, GameObject>
    {}

    /// <summary>
    /// Compared with an obstacle's colour on each trigger contact; set by Setup and Recolour.
    /// </summary>
    public PlayerColour colour { get; set; }

    /// <summary>
    /// Each colour array is copied index by index onto the renderer's materials, so it needs at
    /// least as many entries as the renderer has material slots.
    /// </summary>
    public Material[] MaterialsBlue;
    public Material[] MaterialsGreen;
    public Material[] MaterialsRed;
    public Material[] MaterialsYellow;

    private Vector3 rotateAround;
    private float speed;
    /// <summary>
    /// Uniform scale applied in Setup; the anchor offsets there are divided by it.
    /// </summary>
    private float correctionScale = 0.15f;

    void OnTriggerEnter(Collider other)
    {
        // GetComponentInParent lets a collider on any child of an obstacle count.
        Obstacle o = other.GetComponentInParent<Obstacle>();
        if (o != null)
        {
            switch(o.type)
            {
                case ObstacleType.Obstacle:
                    if (colour != o.colour)
                        Remove();
                    break;
                case ObstacleType.Recolourer:
                    if (colour != o.colour)
                            Recolour(o.colour);
                    break;
            }
        }
    }

    private void Remove()
    {
        // Position is saved first because the transform is moved to the origin before
        // LifeLostEvent is raised.
        Vector3 position = transform.position;
        EventManager.instance.Raise(new EmitParticlesEvent(transform.position, colour));
        transform.position = Vector3.zero;
        transform.rotation = Quaternion.identity;
        
        // The joint is detached and given limits of -50 to 50 and anchor (5, 0, 0), so the pooled
        // object returns in a known state; Setup overwrites anchor and limits on reuse.
        HingeJoint joint = GetComponent<HingeJoint>();
        joint.connectedBody = null;
        JointLimits limits = joint.limits;
        limits.min = -50;
        limits.max = 50;
        joint.limits = limits;
        joint.anchor = new Vector3(5f, 0f, 0);

        GetComponent<Rigidbody>().velocity = Vector3.zero;
        EventManager.instance.Raise(new LifeLostEvent(position, colour));
        ReturnToPool();
    }

    /// <summary>
    /// Attaches to rb and randomizes the hang point: anchor x is drawn from 0.5 / 0.15 to 1.5 /
    /// 0.15, about 3.33 to 10 local units, which at scale 0.15 spans 0.5 to 1.5 units. Y and z vary
    /// within 0.1 either way by the same scaling.
    /// </summary>
    public void Setup(PlayerColour c, Rigidbody rb)
    {
        transform.localScale = new Vector3(correctionScale, correctionScale, correctionScale);

        HingeJoint joint = GetComponent<HingeJoint>();
        joint.connectedBody = rb;
        Vector3 tempAnchor = joint.anchor;
        JointLimits tempLimits = joint.limits;
        tempAnchor.Set(UnityEngine.Random.Range(0.5f / correctionScale, 1.5f / correctionScale), UnityEngine.Random.Range(-0.1f / correctionScale, 0.1f / correctionScale), UnityEngine.Random.Range(-0.1f / correctionScale, 0.1f / correctionScale));
        tempLimits.min = UnityEngine.Random.Range(-30, -50);
        tempLimits.max = UnityEngine.Random.Range(30, 50);
        joint.limits = tempLimits;
        joint.anchor = tempAnchor;

        // The spin impulse goes to the first child's Rigidbody, not this object's, as a random
        // torque of strength 5.
        Rigidbody rbBody = transform.GetChild(0).GetComponent<Rigidbody>();
        rbBody.AddTorque(UnityEngine.Random.onUnitSphere * 5f, ForceMode.Impulse);
      
        colour = c;

        MeshRenderer mr = GetComponentInChildren<MeshRenderer>();
        // Edits a copy of the shared materials array and assigns it back, which changes the
        // materials this renderer uses.
        Material[] mats = mr.sharedMaterials;

        switch (c)
        {
            case PlayerColour.Blue:
                for (int i = 0; i < mats.Length; i++)
                    mats[i] = MaterialsBlue[i];
            break;

            case PlayerColour.Green:
                for (int i = 0; i < mats.Length; i++)
                    mats[i] = MaterialsGreen[i];
            break;

            case PlayerColour.Red:
                for (int i = 0; i < mats.Length; i++)
                    mats[i] = MaterialsRed[i];
            break;

            case PlayerColour.Yellow:
                for (int i = 0; i < mats.Length; i++)
                    mats[i] = MaterialsYellow[i];
            break;
        }
        mr.sharedMaterials = mats;
    }

    /// <summary>
    /// Same material swap as in Setup, without touching the joint, scale or torque.
    /// </summary>
    public void Recolour(PlayerColour newColour)
    {
        colour = newColour;

        MeshRenderer mr = GetComponentInChildren<MeshRenderer>();
        Material[] mats = mr.sharedMaterials;

        switch (newColour)
        {
            case PlayerColour.Blue:
                for (int i = 0; i < mats.Length; i++)
                    mats[i] = MaterialsBlue[i];
                break;

            case PlayerColour.Green:
                for (int i = 0; i < mats.Length; i++)
                    mats[i] = MaterialsGreen[i];
                break;

            case PlayerColour.Red:
                for (int i = 0; i < mats.Length; i++)
                    mats[i] = MaterialsRed[i];
                break;

            case PlayerColour.Yellow:
                for (int i = 0; i < mats.Length; i++)
                    mats[i] = MaterialsYellow[i];
                break;
        }
        mr.sharedMaterials = mats;
    }
}
