/*
 * Pooled missile obstacle that first tracks the player's height off the right edge of the screen,
 * shown by a UI warning marker, then flies left once Shoot is called. OnEnable creates the marker
 * once and starts MoveForward; Shoot, called from MissileTrigger, ends the tracking phase; speed
 * events and SetSpeed scale the flight speed, and reaching KillZone returns it to the pool.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MissileObstacle : Obstacle {

    public AudioSource sound;
    public Transform missileObject;
    public RectTransform UIPrefab;
    private RectTransform UIImage;

    private bool triggered = false;

    private float speed = 1;

    public void OnEnable()
    {
        if(UIImage == null)
        {
            UIImage = Instantiate(UIPrefab).GetComponentInChildren<Image>().rectTransform;
        }

        triggered = false;
        StartCoroutine(MoveForward());

        EventManager.instance.AddListener<Floaties.Events.ObstacleSpeedEvent>(OnObstacleSpeed);
    }

    public void OnDisable()
    {
        // Reset so a reused missile starts at normal speed.
        speed = 1;
        EventManager.instance.RemoveListener<Floaties.Events.ObstacleSpeedEvent>(OnObstacleSpeed);
    }

    private void OnObstacleSpeed(Floaties.Events.ObstacleSpeedEvent e)
    {
        // Percent becomes a multiplier: 50 gives 0.5, so the missile flies at 2.5 units per second
        // instead of 5.
        speed = (e.percent == 100) ? 1 : (e.percent / 100.0f);
    }

    public override void SetSpeed(int speedPercent)
    {
        speed = (speedPercent == 100) ? 1 : (speedPercent / 100.0f);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("KillZone"))
        {
            ReturnToPool();
        }
    }

    public void Shoot()
    {
        triggered = true;
    }

    private IEnumerator MoveForward()
    {
        yield return new WaitForEndOfFrame();

        float position = 0.5f;
        UIImage.gameObject.SetActive(true);
        Transform player = FindObjectOfType<Player>().transform;
        // Eight units past the right viewport edge; the depth argument puts the point at world z 0
        // when the camera sits on negative z looking along +z.
        Vector3 offset = Camera.main.ViewportToWorldPoint(new Vector3(1, 0.5f, -Camera.main.transform.position.z)) + new Vector3(8, 0, 0);
        missileObject.position = new Vector3(offset.x, player.position.y, missileObject.position.z);
        while (!triggered)
        {
            // Eases toward the player's y by deltaTime times 5 each frame, so it lags rather than
            // snapping.
            missileObject.position = Vector3.Lerp(missileObject.position, new Vector3(missileObject.position.x, player.position.y, missileObject.position.z), Time.deltaTime * 5);

            position = Camera.main.WorldToViewportPoint(missileObject.position).y;

            // Pinning both anchors keeps the marker on the right screen edge at the missile's
            // viewport height.
            UIImage.anchorMax = new Vector2(1, position);
            UIImage.anchorMin = new Vector2(1, position);
            yield return null;
        }

        UIImage.GetComponent<Animator>().SetTrigger("Shoot");
        sound.Play();
        yield return new WaitForSeconds(0.5f);
        UIImage.gameObject.SetActive(false);

        // The flight never ends by itself; the KillZone trigger returns the object to the pool.
        while (true)
        {
            transform.Translate(-5 * speed * Time.deltaTime, 0, 0);
            yield return null;
        }
    }

}
