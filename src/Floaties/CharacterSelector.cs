/*
 * Shows one character card enlarged and lets the player select or buy it. Open moves the slot's
 * model into showCharacterInThis and parses its name into ID. It then shows stats and Select for
 * unlocked characters, or the store price and Buy for locked ones, and starts animateOpening.
 * Close undoes the move, scale, rotation and blink state using fields set by Open, so it must
 * follow an Open. A purchase event unlocks the character, repaints its model and switches to
 * Select; Play saves ID and loads the game through the splash scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using Floaties.Events;

public class CharacterSelector : MonoBehaviour
{
    public Text characterName;

    public RectTransform showCharacterInThis;

    public GameObject blockingPanel;
	
	public GameObject selectButton;
	public GameObject buyButton;

	public Color colourClosed;

	public Color colourOpen;

	/// <summary>
	/// Character index parsed from the model name in Open; int.TryParse leaves it 0 if the name is
	/// not a number.
	/// </summary>
	private int ID;

	/// <summary>
	/// The slot the model came from; it stays null until Open runs, and Close depends on it.
	/// </summary>
	private RectTransform previousParent = null;

	private PlayerInfo stats;

    private bool wasBlinking;
    private StoreManager store;

    private void OnEnable()
    {
		EventManager.instance.AddListener<PurchaseSuccessfulEvent>(OnPurchaseSuccess);
    }

    private void OnDisable()
    {
		EventManager.instance.RemoveListener<PurchaseSuccessfulEvent>(OnPurchaseSuccess);
    }

    private void Awake()
    {
        // Looked up in Awake while the stats object is still active, because FindObjectOfType
        // skips inactive objects and Open later switches it off.
        stats = FindObjectOfType<PlayerInfo>();
    }

    public void Start()
    {
        store = FindObjectOfType<StoreManager>();
        showCharacterInThis.gameObject.SetActive(false);
    }

    public void Open(RectTransform showThis)
    {
        // Read before the slot is deactivated further down, so Close can replay the Blink trigger.
        wasBlinking = showThis.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("ButtonBlink");
        previousParent = showThis;
        showCharacterInThis.sizeDelta = showThis.sizeDelta;
        // Only x and y follow the slot; the panel keeps its own z.
        showCharacterInThis.position = new Vector3(showThis.position.x, showThis.position.y, showCharacterInThis.position.z);
        // The model is the slot's last child, as SelectorWorldRow parents it after the slot's own
        // children.
        Transform child = showThis.GetChild(showThis.childCount - 1);
        child.SetParent(showCharacterInThis);
        child.localPosition = new Vector3(0f, 0f, -100f);

        int.TryParse(child.name, out ID);
        if (Singleton<DataManager>.Instance.getCharactersData(ID).unlocked)
        {
            stats.gameObject.SetActive(true);
            stats.GetInfo(MainController.instance.characterList[ID].ID, MainController.instance.characterList[ID].AbilityID);

            selectButton.SetActive(true);
			buyButton.SetActive(false);
			EventSystem.current.GetComponent<EventSystemSelectedSwitch>().SwitchTo(selectButton);
        }
        else
        {
            stats.gameObject.SetActive(false);

            selectButton.SetActive(false);

            // The price and the button's interactable state are set before the button is shown.
            GetPrice(ID);

            buyButton.SetActive(true);
			EventSystem.current.GetComponent<EventSystemSelectedSwitch>().SwitchTo(buyButton);
        }

        characterName.text = MainController.instance.characterList[ID].Name;
        characterName.gameObject.SetActive(true);

        showThis.gameObject.SetActive(false);
        showCharacterInThis.gameObject.SetActive(true);
        blockingPanel.SetActive(true);

        // Unlocked models rise 20 units during the animation; locked ones stay at y = 0.
        StartCoroutine(animateOpening(child, Singleton<DataManager>.Instance.getCharactersData(ID).unlocked));
    }

    public void Close()
    {
        // Stops an unfinished opening animation so it cannot overwrite the values reset below.
        StopAllCoroutines();
        showCharacterInThis.localScale = Vector3.one;
        Transform child = showCharacterInThis.GetChild(showCharacterInThis.childCount - 1);
        child.SetParent(previousParent);
        child.localPosition = new Vector3(0f, 0f, -100f);
        // Names containing "unknown" face 180 degrees, and all others return to the 215-degree yaw
        // used by SelectorWorldRow.
        child.transform.localRotation = child.name.Contains("unknown") ? Quaternion.Euler(0, 180f, 0) : Quaternion.Euler(child.transform.localRotation.eulerAngles.x, 215f, child.transform.localRotation.eulerAngles.z);

        Vector3 originalLocalScale = child.localScale;
        float origSize = child.GetComponent<Character>().size;
        // Reverses the shrink in animateOpening: for size 1.7, opening scales by 0.85/1.7 = 0.5
        // and this multiplies by 1.7/0.85 = 2; sizes up to 0.85 are left unchanged both ways.
        child.localScale = origSize > 0.85f ? originalLocalScale * origSize / 0.85f : originalLocalScale;
        previousParent.gameObject.SetActive(true);
        showCharacterInThis.gameObject.SetActive(false);
        blockingPanel.SetActive(false);

        selectButton.SetActive(false);
        buyButton.SetActive(false);

        if (wasBlinking)
        {
            previousParent.GetComponent<Animator>().SetTrigger("Blink");
        }

        // Restores the selection that Open switched to the Select or Buy button.
        EventSystem.current.GetComponent<EventSystemSelectedSwitch>().Revert();
    }

    private IEnumerator animateOpening(Transform child, bool travelUp)
    {
        Vector3 originalLocalScale = child.localScale;
        float origSize = child.GetComponent<Character>().size;
        // Large models are shrunk so that size 0.85 is the largest shown, e.g. size 1.7 gives half
        // the original scale.
        child.localScale = origSize > 0.85f ? 0.85f * originalLocalScale / origSize : originalLocalScale;

        Vector3 childStart = new Vector3(0, 0, -100);
        Vector3 childTarget = new Vector3(0, travelUp ? 20 : 0, -100);
        Quaternion rotStart = child.transform.localRotation;
        Quaternion rotTarget = Quaternion.Euler(child.transform.localRotation.eulerAngles.x, 180f, child.transform.localRotation.eulerAngles.z);
        Vector3 start = showCharacterInThis.position;
        // The target point is slightly above the centre of the view, 80 units in front of the
        // camera.
        Vector3 target = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.55f, 80f));

        Image bg = showCharacterInThis.GetComponent<Image>();
        Color startColour = colourClosed;

        float t = 0f;
        while (t < 1f)
        {
            // t grows by twice deltaTime, so the opening lasts about half a second; the Lerp calls
            // clamp t, so an overshoot past 1 lands exactly on the targets.
            t += Time.deltaTime * 2f;
            showCharacterInThis.position = Vector3.Lerp(start, target, t);
            showCharacterInThis.localScale = Vector3.Lerp(Vector3.one, new Vector3(3, 3, 3), t);
            child.localPosition = Vector3.Lerp(childStart, childTarget, t);
            child.rotation = Quaternion.Lerp(rotStart, rotTarget, t);
            
            bg.color = Color.Lerp(startColour, colourOpen, t);
            yield return null;
        }
    }

    public void Play()
    {
        foreach (ObjectPool pool in Object.FindObjectsOfType<ObjectPool>())
        {
            Object.Destroy(pool.gameObject);
        }
        // Play relies on ID having been set by a previous Open.
        EncryptedPlayerPrefs.SetInt("lastCharacter", ID);
        // The target scene is queued before the splash scene loads.
        SceneQueue.toBeLoaded.Add("MainScene");
        SceneManager.LoadSceneAsync("Splash");
    }

    void GetPrice(int iD)
    {
        string price = store.GetPrice(iD);
        // A price of "N/A" makes the Buy button non-interactive.
        buyButton.GetComponent<Button>().interactable = !price.Equals("N/A") ? true : false;
        buyButton.GetComponentInChildren<Text>(true).text = price;
    }

    public void Buy()
    {
        store.BuyCharacter(ID);
    }

    public void OnPurchaseSuccess(PurchaseSuccessfulEvent e)
    {
        // Bundle purchases are ignored here, so only single-character purchases update the open
        // card.
        if (!e.purchaseInfo.isBundle)
        {
            Singleton<DataManager>.Instance.UnlockCharacter(e.purchaseInfo.ID);
            stats.gameObject.SetActive(true);
            stats.GetInfo(MainController.instance.characterList[e.purchaseInfo.ID].ID, MainController.instance.characterList[e.purchaseInfo.ID].AbilityID);

            selectButton.SetActive(true);
            buyButton.SetActive(false);

            // Found by the index name SelectorWorldRow gave the model; GameObject.Find only sees
            // active objects, and the model sits under the opened panel, which is active.
            GameObject characterInCard = GameObject.Find(e.purchaseInfo.ID.ToString());
            // The unlocked material is taken from the first SelectorWorldRow found.
            Material materialUnlocked = FindObjectOfType<SelectorWorldRow>().materialUnlocked;
            var renderers = characterInCard.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < renderers.Length; i++)
            {
                var materials = renderers[i].sharedMaterials;
                for (int j = 0; j < materials.Length; j++)
                {
                    materials[j] = materialUnlocked;
                }
                renderers[i].sharedMaterials = materials;
            }
            // Raises the model by 20, the same height animateOpening gives unlocked characters,
            // since it opened as locked at y = 0.
            characterInCard.transform.localPosition = new Vector3(characterInCard.transform.localPosition.x, characterInCard.transform.localPosition.y + 20f, characterInCard.transform.localPosition.z);
        }
    }

    public void Back()
    {
        SceneManager.LoadSceneAsync("MainScene");
    }
}
