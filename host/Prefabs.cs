/*
 * Builds in code the objects the game would otherwise load as prefabs, plus the small helpers that
 * assemble them. Register reads the character list and registers one factory per row with Engine
 * under "Characters/<prefab>", plus one for the magnet particles. Obstacles and Patterns return
 * arrays for the scene builders, each element made through Engine.Asset from a lambda that returns
 * a GameObject, with the wanted component then taken from the result. Mat, Sound, Box and Model
 * load resources by folder prefix or add components, and Character, Collectible, Pillar, Missile
 * and Shooter use them to put each object together.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    // The prefabs the game loads through Resources (Characters/<prefab>, AbilitiesUI/MagnetParticles)
    // and the ones scenes hold in their fields (obstacles, spawn patterns, collectibles).
    static class Prefabs
    {
        /// <summary>
        /// Five colours, Gray included; the scene builders key one obstacle and one recolourer
        /// material on each and make one death burst per colour.
        /// </summary>
        public static readonly PlayerColour[] Colours = { PlayerColour.Blue, PlayerColour.Green, PlayerColour.Red, PlayerColour.Yellow, PlayerColour.Gray };

        /// <summary>
        /// Each row registers a lambda, not a built object; prefab, item and world are declared
        /// inside the loop body, so each lambda captures its own row's values.
        /// </summary>
        public static void Register()
        {
            // Each row is read through its "prefab", "environment" and "collecting" columns, each
            // cast to string.
            foreach (var row in CSVReader.Read(Resources.Load<TextAsset>(Game.CharacterList)))
            {
                string prefab = (string)row["prefab"], world = (string)row["environment"], item = (string)row["collecting"];
                // The flag items are added only for the world named exactly "Land9England"; any
                // other environment gives a character with the five base item types.
                Engine.RegisterPrefab("Characters/" + prefab, () => Character(prefab, item, world == "Land9England"));
            }
            Engine.RegisterPrefab("AbilitiesUI/MagnetParticles", () => Ui.Make<ParticleSystem>("MagnetParticles").gameObject);
        }

        /// <summary>
        /// Resources.Load returns null when no material of that name exists under Materials, so a
        /// misspelt name gives a null material rather than an error here.
        /// </summary>
        public static Material Mat(string name)
        {
            return Resources.Load<Material>("Materials/" + name);
        }

        /// <summary>
        /// Every call adds another AudioSource, so one object can hold several; playOnAwake is off,
        /// so a clip plays only when a script starts it.
        /// </summary>
        public static AudioSource Sound(GameObject go, string clip)
        {
            var source = go.AddComponent<AudioSource>();
            source.clip = Resources.Load<AudioClip>("Sounds/" + clip);
            source.playOnAwake = false;
            return source;
        }

        // A trigger box on go; center and size in go's space.
        public static BoxCollider Box(GameObject go, Vector3 size, Vector3 center = default(Vector3), bool trigger = true)
        {
            // With trigger left true, overlaps raise trigger events and the box does not block
            // other colliders.
            var box = go.AddComponent<BoxCollider>();
            box.size = size;
            box.center = center;
            box.isTrigger = trigger;
            return box;
        }

        // A blank model: a child holding a mesh of the given size and a renderer with one material.
        public static MeshRenderer Model(string name, Transform parent, Vector3 position, Vector3 size, Material material)
        {
            var go = Ui.Obj(name, parent);
            go.transform.localPosition = position;
            go.transform.localScale = size;
            // The mesh has no vertices and unit bounds, so the localScale set above alone gives
            // the model its extent: a size of 0.6 gives a 0.6 box of bounds.
            go.AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, Vector3.one) };
            var renderer = go.AddComponent<MeshRenderer>();
            // Exactly one material slot, the slot the material index 0 entries elsewhere refer to.
            renderer.sharedMaterials = new[] { material };
            return renderer;
        }

        static GameObject Character(string prefab, string item, bool flags)
        {
            var root = new GameObject(prefab);
            // Scaled to 0.6, the same value the Character gets as its size below.
            var body = Model("Body", root.transform, Vector3.zero, Vector3.one * 0.6f, Mat("PlayerRed"));
            var crown = Ui.Obj("Crown", root.transform);
            // The crown exists from the start but stays hidden until something activates it.
            crown.SetActive(false);

            var character = root.AddComponent<Character>();
            character.crown = crown;
            // Clip names are the prefab name plus a suffix, so a character "X" needs
            // "Sounds/XDefault", "Sounds/XUp" and "Sounds/XCrash"; any that is missing loads as
            // null.
            character.soundDefault = Resources.Load<AudioClip>("Sounds/" + prefab + "Default");
            character.soundUp = Resources.Load<AudioClip>("Sounds/" + prefab + "Up");
            character.soundCrash = Resources.Load<AudioClip>("Sounds/" + prefab + "Crash");
            character.animator = root.AddComponent<Animator>();
            character.size = 0.6f;

            // The material switcher acts on the body's slot 0 only; its dark renderer lists are
            // empty, so the dark materials have nothing of this model to go on.
            var change = root.AddComponent<ChangeMyMaterial>();
            change.myRenderer = new Renderer[] { body };
            change.MaterialIndex = new[] { 0 };
            change.myRendererDark = new Renderer[0];
            change.MaterialIndexDark = new int[0];
            change.darkBlue = Mat("DarkBlue");
            change.darkGreen = Mat("DarkGreen");
            change.darkRed = Mat("DarkRed");
            change.darkYellow = Mat("DarkYellow");

            var velocity = root.AddComponent<ParticlesByVelocity>();
            velocity.particles = Ui.Make<ParticleSystem>("Bubbles", root.transform);
            velocity.lowRate = 2;
            velocity.highRate = 10;

            var list = root.AddComponent<CollectibleList>();
            // indexer and values are parallel lists: the item type at position i is served by the
            // collectible at position i, so both are filled in the same loop step.
            list.typePrefab = new CollectibleList.ItemTypePrefab();
            // Five base types; with flags the list grows to seven, FlagEU and FlagUK last.
            var types = new List<ItemType> { ItemType.Expander, ItemType.Coin, ItemType.Debuff, ItemType.Powerup, ItemType.Rainbow };
            if (flags)
                types.AddRange(new[] { ItemType.FlagEU, ItemType.FlagUK });
            foreach (var type in types)
            {
                list.typePrefab.indexer.Add(type);
                // Only Expander takes the row's collecting name: for prefab "X" and item "Y" the
                // expander is named "X Y", while the coin is "X Coin".
                list.typePrefab.values.Add(Collectible(prefab + " " + (type == ItemType.Expander ? item : type.ToString()), type));
            }
            return root;
        }

        // An item of the given type; Expander and Rainbow items take the colour they are spawned with.
        static Collectible Collectible(string name, ItemType type)
        {
            // Engine.Asset gets a factory for the GameObject; the Collectible is then read off
            // whatever object it returns.
            return Engine.Asset(() =>
            {
                var go = new GameObject(name);
                // A trigger sphere of radius 0.45, so an item is picked up on overlap without any
                // physical push.
                var sphere = go.AddComponent<SphereCollider>();
                sphere.radius = 0.45f;
                sphere.isTrigger = true;
                // The Rigidbody has gravity off, so the item stays where it is spawned.
                go.AddComponent<Rigidbody>().useGravity = false;
                // Coins get the "Coin" sound; every other type shares "Collect".
                Sound(go, type == ItemType.Coin ? "Coin" : "Collect");
                var collectible = go.AddComponent<Collectible>();
                collectible.type = type;
                // Only Expander and Rainbow carry a colour; Rainbow is fixed to
                // ItemColour.Rainbow, while Expander starts Undefined and gets its colour when
                // spawned.
                collectible.hasColour = type == ItemType.Expander || type == ItemType.Rainbow;
                collectible.colour = type == ItemType.Rainbow ? ItemColour.Rainbow : ItemColour.Undefined;
                collectible.materialBlue = Mat("ItemBlue");
                collectible.materialGreen = Mat("ItemGreen");
                collectible.materialRed = Mat("ItemRed");
                collectible.materialYellow = Mat("ItemYellow");
                collectible.materialRainbow = Mat("ItemRainbow");
                // The model's material is named after the type, so a Coin looks up
                // "Materials/Coin".
                var model = Model("Model", go.transform, Vector3.zero, Vector3.one * 0.5f, Mat(type.ToString()));
                model.gameObject.AddComponent<SetScale>();
                return go;
            }).GetComponent<Collectible>();
        }

        // The obstacles the tier tables name: 1 plain, 2 recolourer, 3 missile, 4 shooter.
        public static Obstacle[] Obstacles()
        {
            // The array order gives the IDs 1 to 4: the pillars get theirs here, and the missile
            // and the shooter set 3 and 4 inside their builders.
            return new[] { Pillar(1, "Obstacle", ObstacleType.Obstacle), Pillar(2, "Recolourer", ObstacleType.Recolourer), Missile(), Shooter() };
        }

        /// <summary>
        /// materialIndicies gets one zero entry per renderer, pairing each renderer in toColorize
        /// with material index 0.
        /// </summary>
        static Obstacle Setup(Obstacle obstacle, int id, ObstacleType type, float width, params Renderer[] renderers)
        {
            obstacle.ID = id;
            obstacle.type = type;
            obstacle.width = width;
            obstacle.toColorize = renderers;
            obstacle.materialIndicies = new int[renderers.Length];
            return obstacle;
        }

        // A pillar from far below (the flock cannot fly round it) to just above the middle; turned over it hangs from above.
        // A recolourer is a gate of the full height.
        public static Obstacle Pillar(int id, string name, ObstacleType type)
        {
            return Engine.Asset(() =>
            {
                var go = new GameObject(name);
                bool gate = type == ObstacleType.Recolourer;
                // The plain pillar's box, 1001 tall with its centre at -499.5, reaches from -1000
                // up to +1 in local y; the gate is 2000 tall and centred, so it spans -1000 to
                // +1000.
                var size = gate ? new Vector3(0.6f, 2000, 4) : new Vector3(1, 1001, 4);
                var center = gate ? Vector3.zero : new Vector3(0, -499.5f, 0);
                Box(go, size, center);
                go.AddComponent<Animator>();
                // The model shares the box's centre and size, so what is seen matches what
                // collides.
                var model = Model("Model", go.transform, center, size, Mat(name));
                if (gate)
                {
                    // A thin full-height trigger one unit to the right of the gate; it holds the
                    // RecolourerPassDetect component.
                    var pass = Ui.Obj("PassDetect", go.transform);
                    pass.transform.localPosition = new Vector3(1, 0, 0);
                    Box(pass, new Vector3(0.2f, 2000, 4));
                    pass.AddComponent<RecolourerPassDetect>();
                }
                // Width 1, with the model as the only renderer that gets recoloured.
                return Setup(go.AddComponent<Obstacle>(), id, type, 1, model).gameObject;
            }).GetComponent<Obstacle>();
        }

        // A missile lines up with the flock off screen, is shot when MissileTrigger meets it and flies left.
        static Obstacle Missile()
        {
            return Engine.Asset(() =>
            {
                var go = new GameObject("Missile");
                // Kinematic, so the body is not moved by forces and any motion comes from script.
                go.AddComponent<Rigidbody>().isKinematic = true;
                var missile = go.AddComponent<MissileObstacle>();
                missile.sound = Sound(go, "Missile");
                missile.missileObject = Ui.Obj("Rocket", go.transform).transform;
                // The trigger sits on the rocket child, so it follows the rocket; it is 2 deep in
                // z while the model is 0.5.
                Box(missile.missileObject.gameObject, new Vector3(1.2f, 0.5f, 2));
                var model = Model("Model", missile.missileObject, Vector3.zero, new Vector3(1.2f, 0.5f, 0.5f), Mat("Missile"));
                missile.oneSided = true;
                missile.direction = Direction.Down;
                // The warning is a separate asset: a canvas holding an animated "Warning" image.
                missile.UIPrefab = Engine.Asset(() =>
                {
                    var canvas = Ui.Obj("MissileWarning", null, typeof(RectTransform), typeof(Canvas));
                    var image = Ui.Image("Warning", canvas.transform);
                    image.gameObject.AddComponent<Animator>();
                    return canvas;
                }).GetComponent<RectTransform>();
                return Setup(missile, 3, ObstacleType.Obstacle, 1, model).gameObject;
            }).GetComponent<Obstacle>();
        }

        // A cannon on the floor whose shot rises to the ceiling again and again.
        static Obstacle Shooter()
        {
            return Engine.Asset(() =>
            {
                var go = new GameObject("Shooter");
                go.AddComponent<Rigidbody>().isKinematic = true;
                // The box and the cannon model both sit 5.5 below the object's origin.
                Box(go, new Vector3(1, 1, 4), new Vector3(0, -5.5f, 0));
                var cannon = Model("Cannon", go.transform, new Vector3(0, -5.5f, 0), Vector3.one, Mat("Shooter"));
                var shooter = go.AddComponent<ShooterObstacle>();
                shooter.shotObject = Ui.Obj("Shot", go.transform).transform;
                // The shot starts at y -5, half a unit above the cannon's centre, and targets y 6,
                // so each shot covers 11 units.
                shooter.shotObject.localPosition = new Vector3(0, -5, 0);
                Box(shooter.shotObject.gameObject, new Vector3(0.8f, 0.8f, 4));
                Model("Model", shooter.shotObject, Vector3.zero, Vector3.one * 0.8f, Mat("Shot"));
                Sound(shooter.shotObject.gameObject, "Shot");
                shooter.defaultShootSpeed = 5;
                shooter.targetPosition = new Vector3(0, 6, 0);
                // Only the cannon is passed to Setup for recolouring; the shot's model is left
                // out.
                return Setup(shooter, 4, ObstacleType.Obstacle, 1, cannon).gameObject;
            }).GetComponent<Obstacle>();
        }

        // Spawn patterns by ID: 1 a line of items, 2 an arc, 3 a single item.
        public static SpawnPattern[] Patterns()
        {
            // Three patterns with ID 1, two with ID 2 and three with ID 3; the points are offsets
            // from the pattern, and the arcs run y -1.5, 0, 1, 0, -1.5 over x 0 to 4, then the
            // same curve mirrored.
            return new[]
            {
                Pattern(1, new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(3, 0, 0)),
                Pattern(1, new Vector3(0, 2, 0), new Vector3(1, 2, 0), new Vector3(2, 2, 0)),
                Pattern(1, new Vector3(0, -2, 0), new Vector3(1, -2, 0), new Vector3(2, -2, 0)),
                Pattern(2, new Vector3(0, -1.5f, 0), new Vector3(1, 0, 0), new Vector3(2, 1, 0), new Vector3(3, 0, 0), new Vector3(4, -1.5f, 0)),
                Pattern(2, new Vector3(0, 1.5f, 0), new Vector3(1, 0, 0), new Vector3(2, -1, 0), new Vector3(3, 0, 0), new Vector3(4, 1.5f, 0)),
                Pattern(3, Vector3.zero),
                Pattern(3, new Vector3(0, 2, 0)),
                Pattern(3, new Vector3(0, -2, 0)),
            };
        }

        static SpawnPattern Pattern(int id, params Vector3[] points)
        {
            // Made with no parent and named only by ID, so patterns that share an ID also share a
            // name, such as the three called "Pattern1".
            return Engine.Asset(() => NewPattern("Pattern" + id, null, id, points).gameObject).GetComponent<SpawnPattern>();
        }

        public static SpawnPattern NewPattern(string name, Transform parent, int id, params Vector3[] points)
        {
            var pattern = Ui.Make<SpawnPattern>(name, parent);
            pattern.ID = id;
            // The points are copied into a new list, so the pattern does not hold the caller's
            // params array.
            pattern.points = new List<Vector3>(points);
            return pattern;
        }
    }
}
