/*
 * Shows an offer panel for a locked character or a three-character bundle on every fourth time
 * this component is enabled, alternating between bundle and single-character offers. OnEnable
 * counts appearances in static fields and, after a 1.5 second real-time delay, runs
 * SetupBundleUpsell or SetupCharacterUpsell, which fill the panel's name, price and image. A
 * bundle setup falls back to a single character when no fitting bundle exists. For a character,
 * LoadImage renders its prefab through a spawned camera into a texture, and FindCrop trims that
 * texture to its opaque area. Buy subscribes OnPurchaseSuccess before asking StoreManager to buy,
 * and OnDisable unsubscribes it again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Floaties.Events;
using System;
using System.Collections.Generic;

public class CharacterUpsale : MonoBehaviour
{
    public GameObject panel;
    public Image image;
    public Text nameText, priceText;
    public GameObject bonusText;
    public GameObject prefabRender;
    public GameObject coinParticles;
    public Color nameColorBasic, nameColorExtra;
    /// <summary>
    /// Temporary render target, created and destroyed within each LoadImage run.
    /// </summary>
    private RenderTexture renderTex;
    /// <summary>
    /// Width and height in pixels of the square render used for the character portrait.
    /// </summary>
    private int textureSize = 400;
    /// <summary>
    /// Character chosen by the last single-character setup; Buy and LoadImage read its ID and
    /// prefab.
    /// </summary>
    private CharacterInfo upsaleCharacter;
    private string bundleName;
    /// <summary>
    /// Static, so shared by every instance: true while the panel shows a bundle, which decides both
    /// the Buy path and whether OnLocalize retranslates the name text.
    /// </summary>
    private static bool bundleUpsellActive = false;
    /// <summary>
    /// Starts at -1 so the first OnEnable makes it 0; an offer is scheduled when it reaches 3, 7,
    /// 11 and so on.
    /// </summary>
    private static int countAppearance = -1;
    /// <summary>
    /// Flips after each scheduled offer, so offers alternate bundle, character, bundle, starting
    /// with a bundle.
    /// </summary>
    private static bool showBundle = true;

    public void OnEnable()
    {
        countAppearance++;

        // Example: the first three enables leave the count at 0, 1 and 2 and show nothing; the
        // fourth makes it 3 and schedules an offer.
        if (countAppearance % 4 == 3)
        {
            // The bonus label is switched on for every offer; a bundle offer hides it again in
            // SetupBundleUpsell.
            bonusText.SetActive(true);

            if (showBundle)
                StartCoroutine(DelayedMethod(SetupBundleUpsell, 1.5f));
            else
                StartCoroutine(DelayedMethod(SetupCharacterUpsell, 1.5f));
            showBundle = !showBundle;
        }
        // Subscribed on every enable and matched by the unsubscribe in OnDisable.
        LocalizationManager.instance.OnChangeLanguage += OnLocalize;
    }

    void OnDisable()
    {
        // Drops the purchase listener that Buy adds, so purchase events reach this component only
        // while it is enabled.
        EventManager.instance.RemoveListener<PurchaseSuccessfulEvent>(OnPurchaseSuccess);
        LocalizationManager.instance.OnChangeLanguage -= OnLocalize;
    }

    void OnLocalize()
    {
        if (bundleUpsellActive)
            nameText.text = LocalizationManager.instance.GetWord("bundleinfo");
    }

    public void OnPurchaseSuccess(PurchaseSuccessfulEvent e)
    {   
        if (e.purchaseInfo.isBundle)
        {   
            int firstId = -1, secondId = -1, thirdId = -1;
            // A bundle ID packs three character IDs in groups of three decimal digits: for
            // 12034056, dividing by 1000000 gives 12, the remainder 34056 divided by 1000 gives
            // 34, and 34056 % 1000 gives 56. The second and third IDs must therefore be below
            // 1000.
            firstId = e.purchaseInfo.ID / 1000000;
            secondId = (e.purchaseInfo.ID % 1000000) / 1000;
            thirdId = (e.purchaseInfo.ID % 1000000) % 1000;
            Singleton<DataManager>.Instance.UnlockCharacter(firstId);
            Singleton<DataManager>.Instance.UnlockCharacter(secondId);
            Singleton<DataManager>.Instance.UnlockCharacter(thirdId);
            panel.SetActive(false);
            // Lets the ButtonCharacters object re-check its state after the unlocks.
            FindObjectOfType<ButtonCharacters>().CheckNew();
        }
        else
        {
            panel.SetActive(false);
            coinParticles.SetActive(true);
            Singleton<DataManager>.Instance.UnlockCharacter(e.purchaseInfo.ID);
            // A single-character purchase also grants 100 coins and shows the coin particles,
            // which a bundle purchase does not.
            Singleton<CoinManager>.Instance.AddAmount(100);
            FindObjectOfType<ButtonCharacters>().CheckNew();
        }
    }

    /// <summary>
    /// Runs method after time seconds of real time; counting down with unscaled delta means the
    /// delay still passes when Time.timeScale is 0. One frame is yielded per step, so the call
    /// lands on the first frame after the countdown reaches zero or below.
    /// </summary>
    public IEnumerator DelayedMethod(Action method, float time)
    {
        while (time > 0f)
        {
            time -= Time.unscaledDeltaTime;
            yield return null;
        }
        method();
    }

    /// <summary>
    /// Offers one random locked character, leaving the panel hidden when nothing is locked or the
    /// store reports the price as "N/A".
    /// </summary>
    public void SetupCharacterUpsell()
    {
        bundleUpsellActive = false;
        List<int> lockedCharacters = Singleton<DataManager>.Instance.GetLockedCharacters();
        if (lockedCharacters.Count == 0)
        {
            Debug.Log("No locked character");
            return;
        }
        // Locked IDs are used as indexes into MainController's characterList; Random.Range with
        // ints excludes the upper bound, so every entry of the list can be picked.
        upsaleCharacter = MainController.instance.characterList[lockedCharacters[UnityEngine.Random.Range(0, lockedCharacters.Count)]];
        string price = FindObjectOfType<StoreManager>().GetPrice(upsaleCharacter.ID);

        if (price.Equals("N/A"))
            return;

        // Text fields are set at once, while LoadImage fills the image only after the end of the
        // frame.
        panel.SetActive(true);
        StartCoroutine(LoadImage());
        nameText.text = upsaleCharacter.Name;
        // Y 12 is the single-character layout and -5 the bundle layout, so every setup writes the
        // position explicitly.
        nameText.rectTransform.anchoredPosition = new Vector2(nameText.rectTransform.anchoredPosition.x, 12);
        nameText.color = nameColorBasic;
        priceText.text = price;
    }

    /// <summary>
    /// Offers a bundle only when at least three characters are locked and a shuffled bundle has all
    /// three of its characters locked; with one or two locked it offers one of them instead, and
    /// with none it shows nothing.
    /// </summary>
    public void SetupBundleUpsell()
    {
        bundleUpsellActive = true;
        string price = string.Empty;
        List<int> lockedCharacters = Singleton<DataManager>.Instance.GetLockedCharacters();
        if (lockedCharacters.Count == 0)
        {
            return;
        }
        else if (lockedCharacters.Count < 3)
        {
            // Cleared because this path shows a single character, so Buy must take the character
            // route.
            bundleUpsellActive = false;
            upsaleCharacter = MainController.instance.characterList[lockedCharacters[UnityEngine.Random.Range(0, lockedCharacters.Count)]];
            price = FindObjectOfType<StoreManager>().GetPrice(upsaleCharacter.ID);
            
            if(price.Equals("N/A"))
                return;

            panel.SetActive(true);
            StartCoroutine(LoadImage());
            nameText.text = upsaleCharacter.Name;
            nameText.rectTransform.anchoredPosition = new Vector2(nameText.rectTransform.anchoredPosition.x, 12);
            nameText.color = nameColorBasic;
            priceText.text = price;
        }
        else
        {
            StoreManager sm = FindObjectOfType<StoreManager>();

            List<IAPInfo> bundles = new List<IAPInfo>();
            if (sm != null)
            {
                bundles = sm.GetBundles();
                // Shuffling lets a different matching bundle win across appearances, since the
                // loop stops at the first match.
                bundles.Shuffle();
            }

            bool found = false;
            int firstId = -1, secondId = -1, thirdId = -1;

            foreach (IAPInfo bundle in bundles)
            {
                firstId = bundle.ID / 1000000;
                secondId = (bundle.ID % 1000000) / 1000;
                thirdId = (bundle.ID % 1000000) % 1000;

                if (lockedCharacters.Contains(firstId) && lockedCharacters.Contains(secondId) && lockedCharacters.Contains(thirdId))
                {
                    bundleName = bundle.generalName;
                    // The bundle's generalName is both the price key and the sprite name under
                    // Resources/BundleImages.
                    price = sm.GetPrice(bundleName);
                    if (price.Equals("N/A"))
                        return;

                    panel.SetActive(true);
                    image.sprite = Resources.Load<Sprite>("BundleImages/" + bundleName);
                    bonusText.SetActive(false);
                    nameText.text = LocalizationManager.instance.GetWord("bundleinfo");
                    // -5 and nameColorExtra mark the bundle layout; the character layout restores
                    // 12 and nameColorBasic.
                    nameText.rectTransform.anchoredPosition = new Vector2(nameText.rectTransform.anchoredPosition.x, -5);
                    nameText.color = nameColorExtra;
                    priceText.text = price;
                    found = true;
                    break;
                }
            }

            // No bundle fit the locked set, so the offer falls back to one random locked character
            // in the same way as SetupCharacterUpsell.
            if (!found)
            {
                bundleName = "";
                bundleUpsellActive = false;

                upsaleCharacter = MainController.instance.characterList[lockedCharacters[UnityEngine.Random.Range(0, lockedCharacters.Count)]];
                price = FindObjectOfType<StoreManager>().GetPrice(upsaleCharacter.ID);

                if (price.Equals("N/A"))
                    return;

                panel.SetActive(true);
                StartCoroutine(LoadImage());
                nameText.text = upsaleCharacter.Name;
                nameText.rectTransform.anchoredPosition = new Vector2(nameText.rectTransform.anchoredPosition.x, 12);
                nameText.color = nameColorBasic;
                priceText.text = price;
            }
        }
    }

    /// <summary>
    /// Subscribes for the purchase result first, then routes to the bundle or character purchase
    /// according to bundleUpsellActive as left by the last setup.
    /// </summary>
    public void Buy()
    {
        EventManager.instance.AddListener<PurchaseSuccessfulEvent>(OnPurchaseSuccess);
        if (bundleUpsellActive)
        {
            FindObjectOfType<StoreManager>().BuyBundle(bundleName);
        }
        else
        {
            FindObjectOfType<StoreManager>().BuyCharacter(upsaleCharacter.ID);
        }
    }

    /// <summary>
    /// GetComponentsInChildren includes obj itself, so the root and every descendant get the layer.
    /// </summary>
    private void SetLayerOnAllMeshes(GameObject obj, int layer)
    {
        foreach (Transform t in obj.GetComponentsInChildren<Transform>())
        {
            t.gameObject.layer = layer;
        }
    }

    /// <summary>
    /// Builds the portrait: the prefab is spawned under the render camera's first child, moved to
    /// the Background layer, rendered once into a 400 by 400 texture with a 24-bit depth buffer,
    /// copied into a readable Texture2D and shown as a sprite cropped to its opaque pixels.
    /// </summary>
    private IEnumerator LoadImage()
    {
        Camera c = Instantiate<GameObject>(prefabRender).GetComponent<Camera>();
        GameObject character = Instantiate(Resources.Load("Characters/" + upsaleCharacter.Prefab)) as GameObject;

        // SetParent keeps the world pose, so the prefab's own local rotation is saved and
        // reapplied after parenting, and its position is zeroed onto the mount point.
        Quaternion originalRotation = character.transform.localRotation;
        character.transform.SetParent(c.transform.GetChild(0));
        character.transform.localPosition = Vector3.zero;
        character.transform.localRotation = originalRotation;
        SetLayerOnAllMeshes(character, LayerMask.NameToLayer("Background"));
        // Yields once so the spawned model has existed for a frame before the manual render.
        yield return new WaitForEndOfFrame();

        renderTex = new RenderTexture(textureSize, textureSize, 24);
        renderTex.Create();
        // ReadPixels copies from the active render texture, so renderTex must be active and
        // rendered into before the read below.
        RenderTexture.active = renderTex;

        c.targetTexture = renderTex;
        c.Render();
        Texture2D texture = new Texture2D(textureSize, textureSize, TextureFormat.ARGB32, false);
        texture.ReadPixels(new Rect(0, 0, textureSize, textureSize), 0, 0);
        texture.Apply(false);

        Rect crop = FindCrop(texture);
        // The sprite uses the crop rect inside the full texture with a centered pivot, so the
        // portrait fills image without empty margins.
        image.sprite = Sprite.Create(texture, crop, new Vector2(0.5f, 0.5f));

        // Destroying the camera object also destroys the character parented under it; the
        // Texture2D stays, since the sprite refers to it.
        c.targetTexture = null;
        RenderTexture.active = null;
        Destroy(renderTex);
        Destroy(c.gameObject);
    }

    /// <summary>
    /// Finds the bounding box of pixels with alpha above 100 of 255 through four scans, each
    /// stopping at its first hit: columns from the left, rows from the bottom, columns from the
    /// right and rows from the top. Pixels are indexed i + j * w, row by row from the bottom, as
    /// GetPixels32 returns them.
    /// </summary>
    private Rect FindCrop(Texture2D sourceTex)
    {
        Color32[] pixels = sourceTex.GetPixels32();
        int w = sourceTex.width;
        int h = sourceTex.height;

        int leftMost = 0, bottomMost = 0, rightMost = 0, topMost = 0;
        bool checker = false;

        for (int i = 0; i < w; i++)
        {
            for (int j = 0; j < h; j++)
            {
                if (pixels[i + j * w].a > 100)
                {
                    leftMost = i;
                    checker = true;
                    break;
                }
            }
            if (checker)
                break;
        }

        checker = false;
        for (int j = 0; j < h; j++)
        {
            for (int i = 0; i < w; i++)
            {
                if (pixels[i + j * w].a > 100)
                {
                    bottomMost = j;
                    checker = true;
                    break;
                }
            }
            if (checker)
                break;
        }

        checker = false;
        for (int i = w - 1; i >= 0; i--)
        {
            for (int j = 0; j < h; j++)
            {
                if (pixels[i + j * w].a > 100)
                {
                    // Right and top bounds are exclusive, so width is right minus left: opaque
                    // columns 120 through 279 give left 120, right 280 and width 160.
                    rightMost = i + 1;
                    checker = true;
                    break;
                }
            }
            if (checker)
                break;
        }

        checker = false;
        for (int j = h - 1; j >= 0; j--)
        {
            for (int i = 0; i < w; i++)
            {
                if (pixels[i + j * w].a > 100)
                {
                    topMost = j + 1;
                    checker = true;
                    break;
                }
            }
            if (checker)
                break;
        }

        // If no pixel passes the alpha test, all four bounds stay 0 and the rect has zero size.
        return new Rect(leftMost, bottomMost, rightMost - leftMost, topMost - bottomMost);
    }

    /// <summary>
    /// Runs the same four scans as FindCrop, but copies the bounded region into a new Texture2D of
    /// that size instead of returning a rect.
    /// </summary>
    private Texture2D CropImage(Texture2D sourceTex)
    {
        Color32[] pixels = sourceTex.GetPixels32();
        int w = sourceTex.width;
        int h = sourceTex.height;

        int leftMost = 0, bottomMost = 0, rightMost = 0, topMost = 0;
        bool checker = false;

        for (int i = 0; i < w; i++)
        {
            for (int j = 0; j < h; j++)
            {
                if (pixels[i + j * w].a > 100)
                {
                    leftMost = i;
                    checker = true;
                    break;
                }
            }
            if (checker)
                break;
        }

        checker = false;
        for (int j = 0; j < h; j++)
        {
            for (int i = 0; i < w; i++)
            {
                if (pixels[i + j * w].a > 100)
                {
                    bottomMost = j;
                    checker = true;
                    break;
                }
            }
            if (checker)
                break;
        }

        checker = false;
        for (int i = w-1; i >= 0; i--)
        {
            for (int j = 0; j < h; j++)
            {
                if (pixels[i + j * w].a > 100)
                {
                    rightMost = i + 1;
                    checker = true;
                    break;
                }                
            }
            if (checker)
                break;
        }

        checker = false;
        for (int j = h-1; j >= 0; j--)
        {
            for (int i = 0; i < w; i++)
            {
                if (pixels[i + j * w].a > 100)
                {
                    topMost = j + 1;
                    checker = true;
                    break;
                }
            }
            if (checker)
                break;
        }

        // GetPixels reads the block row by row, the layout SetPixels expects for a texture of the
        // same width and height.
        Color[] data = sourceTex.GetPixels(leftMost, bottomMost, rightMost - leftMost, topMost - bottomMost);
        Texture2D croppedTex = new Texture2D(rightMost - leftMost, topMost - bottomMost);
        croppedTex.SetPixels(data);
        croppedTex.Apply();
        return croppedTex;
    }
}
