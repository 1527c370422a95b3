using UnityEngine;

namespace Host
{
    static partial class Scenes
    {
        // The GameMultiplayer scene, as its scene file would hold it.
        public static void GameMultiplayer()
        {
        }
    }
}
