using UnityEngine;

namespace Host
{
    static partial class Scenes
    {
        // The CharacterSelectionMultiplayer scene, as its scene file would hold it.
        public static void CharacterSelectionMultiplayer()
        {
        }
    }
}
