/*
 * Shows player panels and colour sprites for two, three or four players. Start assigns the default
 * colours, and SetPlayers hides unused panels and chooses image2's colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerScoreDisplay : MonoBehaviour
{
    public GameObject p1;
    public GameObject p2;
    public GameObject p3;
    public GameObject p4;
    public Image image1;
    public Image image2;
    public Image image3;
    public Image image4;
    public Image image1_2;
    public Image image2_2;
    public Sprite playerBlue;
    public Sprite playerGreen;
    public Sprite playerRed;
    public Sprite playerYellow;

	/// <summary>
	/// SetImages sets image2 to green, so a SetPlayers(2) call made before Start loses its red.
	/// </summary>
	void Start ()
    {
        SetImages();
	}

    /// <summary>
    /// Numbers other than 2, 3 or 4 change nothing.
    /// </summary>
    public void SetPlayers(int number) 
    {
        if(number == 2)
        {
            SetForTwo();
        }
        if(number == 3)
        {
            SetForThree();
        }
        if(number == 4)
        {
            SetForFour();
        }
    }

    void SetImages()
    {
        image1.sprite = playerBlue;
        image2.sprite = playerGreen;
        image3.sprite = playerRed;
        image4.sprite = playerYellow;
        image1_2.sprite = playerGreen;
        image2_2.sprite = playerYellow;
    }

    void SetForTwo()
    {
        p3.SetActive(false);
        p4.SetActive(false);
        // Two players show both extra images and set image2 to red, while three and four players
        // hide them and keep image2 green.
        image1_2.gameObject.SetActive(true);
        image2_2.gameObject.SetActive(true);
        image2.sprite = playerRed;
    }

    void SetForThree()
    {
        p3.SetActive(true);
        p4.SetActive(false);
        image1_2.gameObject.SetActive(false);
        image2_2.gameObject.SetActive(false);
        image2.sprite = playerGreen;
    }

    void SetForFour()
    {
        p3.SetActive(true);
        p4.SetActive(true);
        image1_2.gameObject.SetActive(false);
        image2_2.gameObject.SetActive(false);
        image2.sprite = playerGreen;
    }
}
