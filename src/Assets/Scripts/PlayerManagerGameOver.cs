using System.Collections;

public abstract partial class PlayerManager
{
    // Runs when the last player is lost: resurrection, score and the game-over screen.
    protected abstract IEnumerator GameOver();
}
