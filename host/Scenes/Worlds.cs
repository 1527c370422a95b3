/*
 * Builds a world scene in code on top of the Game scene. It makes a recycling background from
 * three generated pieces, a world-loaded notifier, colour correction, and a weather canvas with a
 * transparent shade. It then adds the decorations and debuff chosen by the world's name. Several
 * debuffs share the shade's CanvasGroup, and small helpers make particles, talking animals,
 * passers-by, circling birds, lamps and fish. Pieces, passers, the penguin and fish are built as
 * assets through Engine.Asset, so components receive templates rather than scene objects.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    static partial class Scenes
    {
        /// <summary>
        /// Nine world names, each matching one case of the switch in World.
        /// </summary>
        static readonly string[] WorldNames = { "Land1Forest", "Land2Airfield", "Land3Desert", "Land4Ocean", "Land5Arctic", "Land6City", "Land7Mountains", "Land8Space", "Land9England" };

        // A world scene (the environment column of the character list): its decorations and debuff.
        // Its background pieces recycle past the Game scene's kill zone, which moves with the flock.
        public static void World(string name)
        {
            var background = Ui.Make<Background>("Background");
            background.prefabs = new[] { Piece(name, 0), Piece(name, 1), Piece(name, 2) };
            // Needs the Game scene loaded first: GameObject.Find returns null when no active
            // object named KillZone exists, and reading transform then throws.
            background.backBorderItem = GameObject.Find("KillZone").transform;
            background.startPosition = new Vector3(-20, 0, 4);
            background.numberOfObjects = 5;
            Ui.Make<WorldLoadedNotify>("WorldLoaded");
            Ui.Make<ColourCorrectionSetup>("ColourCorrection").saturation = 0.8f;
            // The shade is an image with a CanvasGroup on its own WeatherCanvas; alpha 0 makes it
            // fully transparent at the start.
            var shade = Ui.Obj("Shade", Ui.Canvas("WeatherCanvas").transform, typeof(RectTransform), typeof(Image), typeof(CanvasGroup)).GetComponent<CanvasGroup>();
            shade.alpha = 0;

            // A name with no case gets only the shared background, notifier, colour correction and
            // shade.
            switch (name)
            {
                case "Land1Forest":
                    var rain = Ui.Make<Rain>("Rain");
                    rain.rain = Particles("RainDrops", rain.transform);
                    rain.clouds = Particles("Clouds", rain.transform);
                    rain.sun = Prefabs.Model("Sun", rain.transform, new Vector3(8, 6, 20), Vector3.one * 3, Prefabs.Mat("Sun"));
                    rain.group = shade;
                    // Each darkening debuff gets the same shade with its own darkAlpha: 0.5 for
                    // rain, 0.6 for the sandstorm, 0.4 for snow and 0.9 for darkness.
                    rain.darkAlpha = 0.5f;
                    rain.sound = Prefabs.Sound(rain.gameObject, "Rain");
                    Particles("Leaves", Ui.Make<RandomParticles>("FallingLeaves").transform);
                    Talkers("Squirrel");
                    Passers("Bird");
                    break;
                case "Land2Airfield":
                    Ui.Make<Faster>("Faster").speedUp = 1.5f;
                    Lamp("RunwayLight");
                    Passers("Plane");
                    break;
                case "Land3Desert":
                    var sand = Ui.Make<Sandstorm>("Sandstorm");
                    sand.sand = Particles("Sand", sand.transform);
                    sand.group = shade;
                    sand.darkAlpha = 0.6f;
                    Circles("Vultures");
                    break;
                case "Land4Ocean":
                    var fish = Ui.Make<Fish>("FishDebuff");
                    // Two fish swarm particle systems, both created stopped by Particles.
                    fish.fish = new[] { Particles("FishSwarm1", fish.transform), Particles("FishSwarm2", fish.transform) };
                    var school = Ui.Make<FishSchool>("FishSchool");
                    school.fishPrefabs = new[] { FishPrefab("Fish1"), FishPrefab("Fish2") };
                    school.numberOfFish = 6;
                    var tentacles = Ui.Make<Tentacles>("Tentacles");
                    tentacles.gameObject.AddComponent<Animator>();
                    tentacles.transform.localPosition = new Vector3(40, -5, 1);
                    break;
                case "Land5Arctic":
                    var snow = Ui.Make<Snow>("Snow");
                    snow.snow = Particles("Snowflakes", snow.transform);
                    snow.group = shade;
                    snow.darkAlpha = 0.4f;
                    snow.sound = Prefabs.Sound(snow.gameObject, "Wind");
                    // The sliding penguin is a model asset handed to SpawnAtGameStart, not an
                    // object placed in the scene.
                    Ui.Make<SpawnAtGameStart>("PenguinSlide").prefab = Engine.Asset(() => Prefabs.Model("SlidingPenguin", null, Vector3.zero, Vector3.one, Prefabs.Mat("Penguin")).gameObject);
                    break;
                case "Land6City":
                    var dark = Ui.Make<Darkness>("Darkness");
                    dark.group = shade;
                    dark.darkAlpha = 0.9f;
                    Lamp("StreetLight");
                    Talkers("Pigeon");
                    break;
                case "Land7Mountains":
                    var quake = Ui.Make<Earthquake>("Earthquake");
                    quake.sound = Prefabs.Sound(quake.gameObject, "Rumble");
                    Circles("Eagles");
                    break;
                case "Land8Space":
                    Ui.Make<FlipCamera>("FlipCamera");
                    Passers("Comet");
                    break;
                case "Land9England":
                    var poll = Ui.Make<BrexitPollManager>("BrexitPoll");
                    poll.gameObject.AddComponent<Animator>();
                    var canvas = Ui.Canvas("BrexitCanvas", poll.transform);
                    poll.labelUK = Ui.Label("VotesUK", canvas.transform, "0");
                    poll.labelEU = Ui.Label("VotesEU", canvas.transform, "0");
                    poll.result = Ui.Label("PollResult", canvas.transform);
                    Talkers("Guard");
                    break;
            }
        }

        // A background piece (a prefab the pool clones): ground with scenery.
        static BackgroundItem Piece(string world, int index)
        {
            // NewPiece runs inside Engine.Asset, and the BackgroundItem is read from the
            // GameObject it returns.
            return Engine.Asset(() => NewPiece(world, index).gameObject).GetComponent<BackgroundItem>();
        }

        static BackgroundItem NewPiece(string world, int index)
        {
            var item = Ui.Make<BackgroundItem>(world + "Piece" + index);
            var ground = Prefabs.Model("Ground", item.transform, new Vector3(0, -6.5f, 0), new Vector3(20, 1, 6), Prefabs.Mat(world + "Ground"));
            // The scenery's x offset is index*3-3, so pieces 0, 1 and 2 place it at -3, 0 and 3.
            // Each piece also has its own material name, for example Land1ForestScenery2.
            Prefabs.Model("Scenery", item.transform, new Vector3(index * 3 - 3, -4, 2), new Vector3(2, 3, 2), Prefabs.Mat(world + "Scenery" + index));
            // World extras use exact name matches, so an unknown name gets only ground and
            // scenery.
            if (world == "Land4Ocean")
                ground.gameObject.AddComponent<WiggleTexture>();
            if (world == "Land8Space")
            {
                // Every space piece gets one small star whose RandomLocalPosition is given the
                // corners (-10, -3, 6) and (10, 5, 10).
                var star = Prefabs.Model("Star", item.transform, Vector3.zero, Vector3.one * 0.2f, Prefabs.Mat("Star")).gameObject.AddComponent<RandomLocalPosition>();
                star.from = new Vector3(-10, -3, 6);
                star.to = new Vector3(10, 5, 10);
            }
            // Only mountain piece 0 carries the echo trigger, and its tall box collider is created
            // disabled.
            if (world == "Land7Mountains" && index == 0)
            {
                var echo = Ui.Make<AudioTrigger>("Echo", item.transform);
                Prefabs.Sound(echo.gameObject, "Echo");
                Prefabs.Box(echo.gameObject, new Vector3(1, 2000, 10)).enabled = false;
            }
            return item;
        }

        // Weather particles do not play on awake: the debuffs play and stop them.
        static ParticleSystem Particles(string name, Transform parent)
        {
            var particles = Ui.Make<ParticleSystem>(name, parent);
            particles.Stop();
            return particles;
        }

        static void Talkers(string name)
        {
            // A RandomTalkManager is made on each call; each world here calls Talkers at most
            // once.
            Ui.Make<RandomTalkManager>("RandomTalkManager");
            var talker = Ui.Obj(name);
            talker.transform.position = new Vector3(6, -4, 3);
            Prefabs.Sound(talker, name);
            // Two clips are loaded from Resources by path, for example Sounds/Squirrel1 and
            // Sounds/Squirrel2.
            talker.AddComponent<RandomTalk>().sounds = new[] { Resources.Load<AudioClip>("Sounds/" + name + "1"), Resources.Load<AudioClip>("Sounds/" + name + "2") };
        }

        static void Passers(string name)
        {
            Ui.Make<PasserByCreate>("PasserByCreate").passerPrefab = Engine.Asset(() =>
            {
                var passer = Prefabs.Model(name, null, Vector3.zero, Vector3.one, Prefabs.Mat(name)).gameObject;
                Prefabs.Sound(passer, name);
                // The passer's RandomTalk gets no sounds array here, unlike the one in Talkers.
                passer.AddComponent<RandomTalk>();
                return passer;
            });
        }

        static void Circles(string name)
        {
            var centre = Ui.Obj(name);
            centre.transform.position = new Vector3(10, 4, 6);
            // Two birds sit on either side of the centre at local x -1 and 1 (i*2-1), at half
            // scale, each with MakeCircles.
            for (int i = 0; i < 2; i++)
            {
                var bird = Prefabs.Model(name + i, centre.transform, new Vector3(i * 2 - 1, 0, 0), Vector3.one * 0.5f, Prefabs.Mat(name)).gameObject;
                bird.AddComponent<MakeCircles>();
            }
        }

        static void Lamp(string name)
        {
            var light = Ui.Make<LightOn>(name);
            light.transform.position = new Vector3(12, -4, 3);
            light.spotlight = Ui.Make<Light>("Spotlight", light.transform);
            light.cone = Prefabs.Model("Cone", light.transform, Vector3.zero, Vector3.one, Prefabs.Mat("LightCone"));
            // The light cone starts inactive, while the spotlight is left as it was made.
            light.cone.gameObject.SetActive(false);
        }

        static Transform FishPrefab(string name)
        {
            return Engine.Asset(() =>
            {
                var fish = Ui.Obj(name);
                // The root is turned -90 degrees about y. The model under it is scaled to 0.3 by
                // 0.2 by 0.5 and carries the Animator, while FishAI goes on the root.
                fish.transform.rotation = Quaternion.Euler(0, -90, 0);
                Prefabs.Model("Model", fish.transform, Vector3.zero, new Vector3(0.3f, 0.2f, 0.5f), Prefabs.Mat(name)).gameObject.AddComponent<Animator>();
                fish.AddComponent<FishAI>();
                return fish;
            }).transform;
        }
    }
}
