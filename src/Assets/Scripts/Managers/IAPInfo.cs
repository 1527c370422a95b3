/*
 * Describes one in-app purchase product: a numeric ID, a general name, the Unity Purchasing
 * product type and a product name for each store, with ToString giving a one-line summary.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPInfo
{
    public int ID;
    public bool isBundle;
    public string generalName;
    public ProductType productType;
    public string productNameGooglePlay;
    public string productNameApple;

    public IAPInfo(int id, string generalName, ProductType productType, string prodNameGP, string prodNameApple)
    {
        this.ID = id;
        // Any ID above 100000 counts as a bundle; 100000 itself does not.
        this.isBundle = id > 100000;
        this.generalName = generalName;
        this.productType = productType;
        this.productNameGooglePlay = prodNameGP;
        this.productNameApple = prodNameApple;
    }

    public override string ToString()
    {
        return string.Format("IAP Info: ID: '{0}' Is Bundle: '{1}' General Name: '{2}' ProductType: '{3}'", ID, isBundle, generalName, productType);
    }
}
