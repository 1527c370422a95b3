using UnityEngine;
using System.Collections;

public class ShooterObstacle : Obstacle
{
    #region Public Attributes

    public Transform shotObject; //The part of the obstacle to animate.
    public float defaultShootSpeed;
    public Vector3 targetPosition; //Where to animate the shot to.

    #endregion

    #region Private Attributes

    AudioSource sound; //The sound to play when shooting.

    float speed; //Animation speed.
    Vector3 originalPosition; //Where to reset the shot to.

    #endregion

    #region System Functions

    public void OnEnable()
    {
        // Shooting restarts on each enable, so a pooled instance animates again when reused.
        StartCoroutine(Shooting());
        EventManager.instance.AddListener<Floaties.Events.ObstacleSpeedEvent>(OnObstacleSpeed);
    }

    public void OnDisable()
    {
        // Speed falls back to the default between uses until SetSpeed runs again.
        speed = defaultShootSpeed;
        EventManager.instance.RemoveListener<Floaties.Events.ObstacleSpeedEvent>(OnObstacleSpeed);
    }

    void Start()
    {
        sound = GetComponentInChildren<AudioSource>();
        speed = defaultShootSpeed;
        // OnEnable runs before Start. Shooting waits for end of frame so originalPosition is
        // captured before use.
        originalPosition = shotObject.localPosition;
    }

    #endregion

    #region Obstacle Overrides

    void OnTriggerEnter(Collider other)
    {
        // Reaching the KillZone returns the obstacle to the pool.
        if(other.CompareTag("KillZone"))
        {
            ReturnToPool();
        }
    }

    void OnObstacleSpeed(Floaties.Events.ObstacleSpeedEvent e)
    {
        // Scales the default speed. For example, a default of 4 at 50 percent gives 2.
        speed = e.percent == 100 ? defaultShootSpeed : defaultShootSpeed * e.percent / 100f;
    }

    public override void SetSpeed(int speedPercent)
    {
        speed = speedPercent == 100 ? defaultShootSpeed : defaultShootSpeed * speedPercent / 100f;
    }

    #endregion

    #region Private Methods

    IEnumerator Shooting()
    {
        //Skip a frame.
        yield return new WaitForEndOfFrame();

        //Randomise the start position for the animation to be more fun.
        shotObject.localPosition = new Vector3(originalPosition.x, Random.Range(originalPosition.y, targetPosition.y / 2), originalPosition.z);

        //Animate the position of the shot until infinity.
        while(true)
        {
            // Reaching within 0.1 units (squared 0.01) plays the sound and snaps back to the
            // start.
            shotObject.localPosition = Vector3.MoveTowards(shotObject.localPosition, targetPosition, speed * Time.deltaTime);
            
            if((targetPosition - shotObject.localPosition).sqrMagnitude < 0.01f)
            {
                sound.Play();
                shotObject.localPosition = originalPosition;
            }
            yield return null;
        }
    }

    #endregion
}
