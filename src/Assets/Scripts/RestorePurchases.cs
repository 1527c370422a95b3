/*
 * Restores earlier purchases on request and unlocks the characters they cover. Restore subscribes
 * to PurchaseSuccessfulEvent before asking StoreManager to restore, and OnDisable unsubscribes.
 * The object deactivates itself in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using Floaties.Events;

public class RestorePurchases : MonoBehaviour
{
    public Button ButtonToTheRight;

    private void Awake()
    {
        gameObject.SetActive(false);
    }

    public void Restore()
    {
        EventManager.instance.AddListener<PurchaseSuccessfulEvent>(OnPurchaseSuccess);
        FindObjectOfType<StoreManager>().RestorePurchases();
    }

    private void OnDisable()
    {
        EventManager.instance.RemoveListener<PurchaseSuccessfulEvent>(OnPurchaseSuccess);
    }

    public void OnPurchaseSuccess(PurchaseSuccessfulEvent e)
    {
        //unlock the characters
        if (e.purchaseInfo.isBundle)
        {
            int charAID = -1;
            int charBID = -1;
            int charCID = -1;

            // Bundle IDs pack three character IDs into three-digit groups: 1002003 gives 1, 2 and
            // 3.
            charAID = e.purchaseInfo.ID / 1000000;
            charBID = (e.purchaseInfo.ID % 1000000) / 1000;
            charCID = (e.purchaseInfo.ID % 1000000) % 1000;

            DataManager.Instance.UnlockCharacter(charAID);
            DataManager.Instance.UnlockCharacter(charBID);
            DataManager.Instance.UnlockCharacter(charCID);

            // The character button rechecks for new entries after each unlock.
            FindObjectOfType<ButtonCharacters>().CheckNew();
        }
        else
        {
            DataManager.Instance.UnlockCharacter(e.purchaseInfo.ID);

            FindObjectOfType<ButtonCharacters>().CheckNew();
        }
    }
}
