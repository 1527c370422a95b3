/*
 * Shows a gift for a prize and hides the pinned gift nearest to it, then opens it and passes the
 * prize to the prize panel. Show must run before Open, because Open's delayed callback hands over
 * whatever prize Show stored. Restore undoes Show by putting the presented gift back at a fixed
 * local position and showing the hidden gift again.
 */
using UnityEngine;

public class CharacterGift : MonoBehaviour {
    
    public Transform[] gifts;
    public Animator presentedGift;
    public PrizeManager panelPrize;

    private PrizeTier prize;
    /// <summary>
    /// Local position the presented gift is reset to in Restore, so its animation starts from the
    /// same place each time.
    /// </summary>
    private Vector3 originalPosition = new Vector3(0.0016f, 0.812f, -0.2f);
    private GameObject nearest;

    public void Show(PrizeTier prize) {
        this.prize = prize;
        presentedGift.gameObject.SetActive(true);
        presentedGift.GetComponent<GiftClick>().enabled = true;
        nearest = FindPinnedGift();
        nearest.SetActive(false);
    }

    public void Restore() {
        presentedGift.transform.localPosition = originalPosition;
        presentedGift.gameObject.SetActive(false);

        // nearest stays null until Show has run, so this Unity object check lets Restore be called
        // first without error.
        if (nearest)
            nearest.SetActive(true);
    }

    public void Open() {
        presentedGift.SetTrigger("Open");
        presentedGift.GetComponent<GiftClick>().enabled = false;
        // InvokePanel runs 0.6 seconds later, so the prize panel opens after the Open animation
        // has started.
        Invoke("InvokePanel", 0.6F);
    }

    void InvokePanel() {
        panelPrize.GetPrize(prize);
    }

    /// <summary>
    /// Compares squared distances, which avoids a square root and keeps the same ordering. With an
    /// empty gifts array it returns null.
    /// </summary>
    GameObject FindPinnedGift() {
        GameObject shortest = null;
        float shortestDistance = Mathf.Infinity;

        float distance = 0f;

        for (var i = 0; i < gifts.Length; i++) {
            distance = (presentedGift.transform.position - gifts[i].position).sqrMagnitude;

            if (distance < shortestDistance) {
                shortestDistance = distance;
                shortest = gifts[i].gameObject;
            }
        }

        return shortest;
    }
}
