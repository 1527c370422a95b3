/*
 * Builds the single-player Game scene in code and holds the builders the multiplayer scene reuses.
 * Manager makes the tagged flock manager, RunParts hangs the camera, spawners, kill zone and
 * counters under it, and Member makes a player body with its sounds. BuildGame adds four members,
 * with only red set to play sound, then a fixed row of expanders inside the collectible spawner,
 * the score canvas, the highscore manager and the quest manager. RunParts has to run before the
 * spawner is looked up, since it creates the "CollectibleSpawner" child that Find searches for.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

namespace Host
{
    static partial class Scenes
    {
        // The Game scene, as its scene file would hold it.
        public static void Game()
        {
            // The manager that BuildGame returns is not needed here.
            BuildGame();
        }

        // The single-player run: the flock's manager moves right at movementVector and carries the camera,
        // the spawners, the kill zone and the counters; the members fly beside it at the same speed.
        static PlayerManagerSingle BuildGame()
        {
            var manager = Manager<PlayerManagerSingle>();
            var go = manager.gameObject;
            // Members sit around the manager within 0.6 units; red, at the origin, is the only one
            // passed true for playing sound.
            manager.playerBlue = Member(PlayerColour.Blue, new Vector3(-0.6f, 0.3f, 0), false);
            manager.playerGreen = Member(PlayerColour.Green, new Vector3(-0.3f, -0.3f, 0), false);
            manager.playerRed = Member(PlayerColour.Red, Vector3.zero, true);
            manager.playerYellow = Member(PlayerColour.Yellow, new Vector3(0.3f, 0.3f, 0), false);

            // Triggers 2000 tall here; the multiplayer scene passes 40.
            RunParts(go.transform, 2000);
            // Transform.Find looks only among the manager's direct children by name and gives null
            // if none matches.
            var items = go.transform.Find("CollectibleSpawner");
            // Points 0, 1 and 2 along x; placed at local x 6, they spawn three items at x 6, 7 and
            // 8 of the spawner, all Expanders because the type is fixed.
            var first = Prefabs.NewPattern("FirstItems", items, 1, Vector3.zero, Vector3.right, Vector3.right * 2);
            first.transform.localPosition = new Vector3(6, 0, 0);
            first.isFixedType = true;
            first.whatToSpawn = ItemType.Expander;

            var canvas = Ui.Canvas("GameCanvas");
            manager.counter = Ui.Label("Score", canvas.transform, "0");
            var best = Ui.Make<ScoreManager>("ScoreManager");
            best.mode = ScoreManager.Mode.Singleplayer;
            best.display = Ui.Label("Highscore", canvas.transform);
            best.effect = Ui.Label("NewHighscore", canvas.transform, "New highscore!").gameObject;
            // The new-highscore label starts hidden.
            best.effect.SetActive(false);

            // Quests look up this scene's PlayerManager and CountObstacles when they start.
            var quests = Ui.Make<QuestManager>("QuestManager");
            quests.particles = Ui.Make<ParticleSystem>("QuestParticles", quests.transform);
            quests.soundCoins = Ui.Make<AudioSource>("QuestCoinsSound", quests.transform);
            quests.questTutorialPrefab = Engine.Asset(QuestTutorial);
            return manager;
        }

        // The flock's manager of either game (tag PlayerManager): it moves right at movementVector.
        static T Manager<T>() where T : PlayerManager
        {
            var go = Ui.Obj("PlayerManager");
            // The tag is what other code uses to find this object, as the quests do when they
            // start.
            go.tag = "PlayerManager";
            // No gravity on the manager's Rigidbody; movementVector moves it 3.5 along x.
            go.AddComponent<Rigidbody>().useGravity = false;
            var manager = go.AddComponent<T>();
            manager.audioMixer = Ui.Mixer;
            manager.blueMaterial = Prefabs.Mat("PlayerBlue");
            manager.greenMaterial = Prefabs.Mat("PlayerGreen");
            manager.redMaterial = Prefabs.Mat("PlayerRed");
            manager.yellowMaterial = Prefabs.Mat("PlayerYellow");
            manager.movementVector = new Vector3(3.5f, 0, 0);
            manager.slowMotionSpeed = 0.3f;
            return manager;
        }

        // What moves with the players' manager in both game scenes: the camera, the spawners, the kill zone,
        // the counters of passed obstacles and missiles (height tall), and the bursts of lost players.
        static void RunParts(Transform manager, float height)
        {
            var camera = Ui.Camera("Main Camera", manager);
            // The camera is a child of the manager, 2 units ahead and 10 back, so it travels with
            // the flock.
            camera.transform.localPosition = new Vector3(2, 0, -10);
            camera.gameObject.AddComponent<Skybox>();
            camera.gameObject.AddComponent<CameraShake>();
            camera.gameObject.AddComponent<ColorCorrectionCurves>();
            camera.gameObject.AddComponent<GetRGBFromPlayer>();
            // The skybox list has one material per world name.
            camera.gameObject.AddComponent<SetupSkybox>().skyboxes = Skyboxes();

            var obstacles = Ui.Make<ObstacleSpawner>("ObstacleSpawner", manager);
            obstacles.probabilityFirstPlay = Ui.Csv("ObstaclesFirstPlay");
            // A first-play table and two change tables for obstacles; the collectibles below
            // follow the same layout.
            obstacles.probabilityChanges = new[] { Ui.Csv("Obstacles1"), Ui.Csv("Obstacles2") };
            obstacles.obstaclePrefabs = Prefabs.Obstacles();
            obstacles.spawnPoints = new[] { Ui.Obj("SpawnPoint", obstacles.transform).transform };
            // Obstacles appear 16 units ahead, the same distance forward used for items.
            obstacles.spawnPoints[0].localPosition = new Vector3(16, 0, 0);
            obstacles.materialsObstacle = new ObstacleSpawner.ColourMaterialPrefab();
            obstacles.materialsRecolourer = new ObstacleSpawner.ColourMaterialPrefab();
            // Five colours, so each indexer and its values list get five aligned entries, such as
            // Blue with "ObstacleBlue" and "RecolourerBlue".
            foreach (var colour in Prefabs.Colours)
            {
                obstacles.materialsObstacle.indexer.Add(colour);
                obstacles.materialsObstacle.values.Add(Prefabs.Mat("Obstacle" + colour));
                obstacles.materialsRecolourer.indexer.Add(colour);
                obstacles.materialsRecolourer.values.Add(Prefabs.Mat("Recolourer" + colour));
            }

            var items = Ui.Make<CollectibleSpawner>("CollectibleSpawner", manager);
            items.probabilityFirstPlay = Ui.Csv("CollectiblesFirstPlay");
            items.probabilityChanges = new[] { Ui.Csv("Collectibles1"), Ui.Csv("Collectibles2") };
            items.patterns = Prefabs.Patterns();
            items.distanceForward = 16;
            // Items are spaced between 4 and 7 units apart.
            items.distanceRange = new FloatRange(4, 7);

            var kill = Ui.Obj("KillZone", manager);
            kill.tag = "KillZone";
            // Along x the kill zone sits at -12 and the obstacle counter at -2, both behind the
            // flock, while the missile trigger sits at the manager's origin with an offset of 3.
            kill.transform.localPosition = new Vector3(-12, 0, 0);
            // Each of these triggers is height tall and 10 deep; for the 2000 of single play, that
            // is 1000 up and 1000 down.
            Prefabs.Box(kill, new Vector3(1, height, 10));
            var counter = Ui.Make<CountObstacles>("ObstacleCounter", manager);
            counter.transform.localPosition = new Vector3(-2, 0, 0);
            Prefabs.Box(counter.gameObject, new Vector3(0.5f, height, 10));
            var missiles = Ui.Make<MissileTrigger>("MissileTrigger", manager);
            missiles.offset = new Vector3(3, 0, 0);
            Prefabs.Box(missiles.gameObject, new Vector3(1, height, 10));

            // One death burst per colour, Gray included.
            foreach (var colour in Prefabs.Colours)
            {
                var burst = Ui.Obj("Burst" + colour);
                burst.AddComponent<EllipsoidParticleEmitter>();
                burst.AddComponent<BurstParticlesOnDeath>().colour = colour;
            }
        }

        // A flock member; red starts active, the others join when items of their colour are collected.
        static PlayerSingle Member(PlayerColour colour, Vector3 position, bool playsSound)
        {
            var player = Member<PlayerSingle>(colour, position, playsSound);
            // Only single-player members get a trail.
            var trail = Ui.Make<TrailRenderer>("Trail", player.transform);
            trail.sharedMaterials = new[] { Prefabs.Mat("Trail") };
            trail.gameObject.AddComponent<PlaneTrail>();
            return player;
        }

        // A player of either game: a floating body in its colour, with its sounds.
        static T Member<T>(PlayerColour colour, Vector3 position, bool playsSound) where T : Player
        {
            var go = Ui.Obj("Player" + colour);
            go.tag = "Player";
            // A world position, since no parent is given here.
            go.transform.position = position;
            var body = go.AddComponent<Rigidbody>();
            body.useGravity = false;
            // Light at 0.1 mass, no gravity, with a 0.35 sphere collider.
            body.mass = 0.1f;
            go.AddComponent<SphereCollider>().radius = 0.35f;
            var player = go.AddComponent<T>();
            player.colour = colour;
            // Acceleration is drawn from between 0.5 and 0.7; flyStraightTime is 3.
            player.accelerationRange = new FloatRange(0.5f, 0.7f);
            player.flyStraightTime = 3;
            player.thisPlaysSound = playsSound;
            player.audioDeath = Prefabs.Sound(go, "Death");
            player.audioDown = Prefabs.Sound(go, "Down");
            player.audioUp = Prefabs.Sound(go, "Up");
            // Up and down loop until stopped; the death sound plays once.
            player.audioUp.loop = player.audioDown.loop = true;
            player.materialInvulnerable = Prefabs.Mat("Invulnerable");
            return player;
        }

        /// <summary>
        /// One entry per name in WorldNames, each with the material "Sky" followed by that name.
        /// </summary>
        static System.Collections.Generic.List<SetupSkybox.NamedMaterials> Skyboxes()
        {
            var list = new System.Collections.Generic.List<SetupSkybox.NamedMaterials>();
            foreach (string world in WorldNames)
                list.Add(new SetupSkybox.NamedMaterials { environmentName = world, skyboxMaterial = Prefabs.Mat("Sky" + world) });
            return list;
        }
    }
}
