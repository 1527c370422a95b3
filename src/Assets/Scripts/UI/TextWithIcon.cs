using UnityEngine.UI;

// A text whose "$" is drawn as the coin icon.
public class TextWithIcon : Text
{
}
