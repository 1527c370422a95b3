/*
 * Hides the character selectors that the current player count does not need. The remaining ones
 * are spread evenly across the horizontal middle of the main camera's view, according to
 * Config.lastNumberOfPlayers.
 */
using UnityEngine;

public class CharacterMultiselectorManager : MonoBehaviour
{
    public CharacterMultiselector selector1;
    public CharacterMultiselector selector2;
    public CharacterMultiselector selector3;
    public CharacterMultiselector selector4;

    private void Start()
    {
        // Any other count, such as 1, leaves every selector active and where it was placed.
        if(Config.lastNumberOfPlayers == 2)
        {
            selector3.gameObject.SetActive(false);
            selector4.gameObject.SetActive(false);
            // The viewport z is the camera's negated z position, so with the camera looking along
            // +z the selectors land on world z = 0. The values 0.33 and 0.66 split the width into
            // thirds.
            selector1.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.33f, 0.5f, -Camera.main.transform.position.z));
            selector2.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.66f, 0.5f, -Camera.main.transform.position.z));
        }
        if(Config.lastNumberOfPlayers == 3)
        {
            selector4.gameObject.SetActive(false);
            selector1.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.25f, 0.5f, -Camera.main.transform.position.z));
            selector2.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, -Camera.main.transform.position.z));
            selector3.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.75f, 0.5f, -Camera.main.transform.position.z));
        }
        if(Config.lastNumberOfPlayers == 4)
        {
            // With four players, each selector sits at the centre of a quarter of the screen
            // width.
            selector1.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.125f, 0.5f, -Camera.main.transform.position.z));
            selector2.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.375f, 0.5f, -Camera.main.transform.position.z));
            selector3.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.625f, 0.5f, -Camera.main.transform.position.z));
            selector4.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.875f, 0.5f, -Camera.main.transform.position.z));
        }
    }
}
