// The engine's part of loading a scene: the two scenes "mainMenu" and "main" built in code, in their
// plainest working form. Art is blank placeholders named after their fields; sounds are clips named
// after their fields.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Start
{
    /// <summary>
    /// Builds the game's two scenes in code and registers a builder for each under its name, so
    /// loading a scene by name runs the matching method. Each builder turns prefab building on and
    /// creates its objects through the Make, Model, Feature, Effect and Icon helpers. It then
    /// collects only the scene's top-level objects and hands them to Engine.Activate; objects
    /// reached only through fields remain dormant templates. Fill runs on each component Make adds
    /// and gives every still-null public texture, clip or style field a blank named after that
    /// field; values the builders assign afterwards replace those blanks.
    /// </summary>
    public static class Scenes
    {
        public static void Register()
        {
            Engine.RegisterScene("mainMenu", BuildMainMenu);
            Engine.RegisterScene("main", BuildMain);
        }

        // Every object is built dormant; the scene's own objects are woken together at the end,
        // as the engine does once a scene is loaded, and the rest stay prefabs.
        static void BuildMainMenu()
        {
            // This is set before the first Make, so even the camera starts dormant until Activate
            // wakes the list.
            Engine.BuildingPrefabs = true;
            List<GameObject> scene = new List<GameObject>();
            GameObject camera = Make("Main Camera", typeof(Camera));
            scene.Add(camera);
            MainMenu menu = Make<MainMenu>("MainMenu");
            menu.MAJORVERSION = 1;
            menu.MINORVERSION = 0;
            // Five blank 64×64 star textures, named starTextures0 to starTextures4.
            menu.starTextures = Textures("starTextures", 5, 64, 64);
            scene.Add(menu.gameObject);
            scene.AddRange(SharedObjects());
            scene.Add(Make("KongregateLink", typeof(KongregateLink)));
            Engine.Activate(scene);
        }

        /// <summary>
        /// This is an iterator, so its objects are made only when AddRange enumerates it, which
        /// happens after BuildingPrefabs is set. Both scenes call it, so each scene gets its own
        /// copies.
        /// </summary>
        static IEnumerable<GameObject> SharedObjects()
        {
            yield return Make<OptionsMenu>("OptionsMenu").gameObject;
            GameObject maestroObject = Make("Maestro", typeof(AudioSource));
            // Maestro is added directly rather than through Make, so it is filled here by hand;
            // its AudioSource came through Make and was filled there.
            Maestro maestro = Fill(maestroObject.AddComponent<Maestro>());
            // These string fields are set after Fill, which only touches null texture, clip and
            // style fields, so they are not affected by it.
            maestro.puzzleMusicFilename = "puzzle.ogg";
            maestro.speedMusicFilename = "speed.ogg";
            yield return maestroObject;
        }

        static void BuildMain()
        {
            Engine.BuildingPrefabs = true;
            List<GameObject> scene = new List<GameObject>();
            // FollowCamera is the component whose lastTargetPosition Program.Board uses when there
            // is no player.
            GameObject camera = Make("Main Camera", typeof(Camera), typeof(FollowCamera));
            // Tilted down onto the field, looking along +z where the path runs.
            camera.transform.rotation = Quaternion.Euler(60f, 0f, 0f);
            scene.Add(camera);
            scene.AddRange(SharedObjects());
            scene.Add(Make("Microphone", typeof(Microphone)));
            scene.Add(Doodads());
            scene.Add(Hud());
            scene.Add(Tutorials());
            scene.Add(LevelObject());
            Engine.Activate(scene);
        }

        static GameObject Doodads()
        {
            DoodadCollection collection = Make<DoodadCollection>("DoodadCollection");
            // Five tilesets, each a pair of one tall and one tiny doodad: sets[0] holds
            // tallDoodad1 and tinyDoodad1, and sets[4] holds tallDoodad5 and tinyDoodad5.
            Doodad[][] sets = Enumerable.Range(1, 5).Select(i => new[] {
                MakeDoodad("tallDoodad" + i, Doodad.Height.Tall), MakeDoodad("tinyDoodad" + i, Doodad.Height.Tiny) }).ToArray();
            collection.tileset1 = sets[0]; collection.tileset2 = sets[1]; collection.tileset3 = sets[2];
            collection.tileset4 = sets[3]; collection.tileset5 = sets[4];
            return collection.gameObject;
        }

        static Doodad MakeDoodad(string name, Doodad.Height height)
        {
            Doodad d = Model(name).AddComponent<Doodad>();
            d.height = height;
            return d;
        }

        static GameObject Hud()
        {
            HUDMaster hud = Make<HUDMaster>("HUDMaster");
            // Tallies show count + 1, so each needs its highest count plus two textures.
            hud.lureIconPrefab = Icon<CounterIcon>("lureIcon", new Vector2(-100, 100));
            // With eight textures, a tally covers counts up to six.
            hud.lureIconPrefab.tallyPrefab = TallyPrefab("lureTally", 8);
            hud.landmineIconPrefab = Icon<CounterIcon>("landmineIcon", new Vector2(-100, 180));
            hud.landmineIconPrefab.tallyPrefab = TallyPrefab("landmineTally", 8);
            hud.radarIconPrefab = Icon<RadarButtonIcon>("radarIcon", new Vector2(-100, 260));
            hud.radarIconPrefab.tallyPrefab = TallyPrefab("radarTally", 8);
            hud.healthIndicatorIconPrefab = Icon<HealthIndicator>("healthIcon", new Vector2(100, 40));
            HealthIcon heart = Icon<HealthIcon>("heart", Vector2.zero);
            // Two 32×32 heart frames. Hearts repeat 40 pixels apart, and shells 8 pixels apart.
            heart.frames = Textures("heartFrames", 2, 32, 32);
            hud.healthIndicatorIconPrefab.tallyPrefab = heart;
            hud.healthIndicatorIconPrefab.nextTallyOffset = new Vector2(40, 0);
            hud.shotgunIndicatorPrefab = Icon<ShotgunIndicator>("shotgunIcon", new Vector2(100, 120));
            hud.shotgunIndicatorPrefab.tallyPrefab = Icon<GUITexture>("shell", Vector2.zero);
            hud.shotgunIndicatorPrefab.nextTallyOffset = new Vector2(8, 0);
            hud.scoreCounterPrefab = Make<ScoreCounter>("scoreCounter", typeof(GUIText));
            hud.scoreCounterBackgroundPrefab = Icon<SimpleIcon>("scoreBackground", new Vector2(512, 40));
            hud.progressBackgroundPrefab = Icon<SimpleIcon>("progressBackground", new Vector2(512, -40));
            // The indicator runs from x 312 to its end offset at 712, which is 200 either side of
            // 512, where both the score and progress backgrounds sit.
            hud.progressIndicatorPrefab = Icon<ProgressIndicator>("progressIndicator", new Vector2(312, -40));
            hud.progressIndicatorPrefab.endOffset = new Vector2(712, -40);
            hud.vignette = Icon<GUITexture>("vignette", Vector2.zero);
            return hud.gameObject;
        }

        static GameObject Tutorials()
        {
            Tutorializer t = Make<Tutorializer>("Tutorializer");
            t.firstFlagModel = Model("firstFlagModel");
            t.firstShotgunModel = Model("firstShotgunModel");
            // The ammo models are the only ones here that get a GUITexture.
            t.firstShotgunAmmoModel = Model("firstShotgunAmmoModel", typeof(GUITexture));
            t.firstLureModel = Model("firstLureModel");
            t.firstLureAmmoModel = Model("firstLureAmmoModel", typeof(GUITexture));
            t.firstBombModel = Model("firstBombModel");
            t.firstBombAmmoModel = Model("firstBombAmmoModel", typeof(GUITexture));
            t.firstRevealerModel = Model("firstRevealerModel");
            t.firstHitModel = Model("firstHitModel");
            t.firstFlagGoodSquare = Effect<GenericPlotEffect>("firstFlagGoodSquare");
            t.firstFlagBadSquare = Effect<GenericPlotEffect>("firstFlagBadSquare");
            return t.gameObject;
        }

        static GameObject LevelObject()
        {
            Level level = Make<Level>("Level");
            // Inventory is fetched rather than added, so the object must already have one once
            // Level is added; Fill reads the component's type and needs it to be there.
            Inventory inventory = Fill(level.GetComponent<Inventory>());
            ComboSystem combo = Fill(level.gameObject.AddComponent<ComboSystem>());
            level.gameObject.AddComponent<LocalHighScores>();

            // These objects are made but are not part of the returned object, so they stay dormant
            // templates that the level refers to.
            level.directorReference = Make<Director>("Director");
            level.pauseMenuPrefab = Make<PauseMenu>("PauseMenu");
            level.cursorReference = Make<MouseCursorChanger>("MouseCursorChanger");
            LevelEndMenu end = Make<LevelEndMenu>("LevelEndMenu");
            // Details span x -300 to 0 and tallies 0 to 300, side by side under the 600-wide
            // status box, with the score box 200 wide in the middle.
            end.statusRect = new Rect(-300, -250, 600, 120);
            end.detailsRect = new Rect(-300, -120, 300, 160);
            end.talliesRect = new Rect(0, -120, 300, 160);
            end.scoreRect = new Rect(-100, 50, 200, 60);
            end.victoryGirlModel = Model("victoryGirlModel");
            end.victoryFlowersModel = Model("victoryFlowersModel");
            level.endMenuPrefab = end;

            FieldCreator field = Make<FieldCreator>("FieldCreator");
            field.gameObject.AddComponent<BoxCollider>();
            // Five of each kind of texture, and five background colours, the same count as the
            // doodad tilesets.
            field.groundTextures = Textures("groundTextures", 5, 64, 64);
            field.borderTextures = Textures("borderTextures", 5, 64, 64);
            field.boundsTextures = Textures("boundsTextures", 5, 64, 64);
            field.backgroundColors = new[] { Color.black, Color.grey, Color.green, Color.blue, Color.white };
            // The materials have no shader; they only carry a name.
            field.groundMaterial = new Material((Shader)null) { name = "groundMaterial" };
            field.borderMaterial = new Material((Shader)null) { name = "borderMaterial" };
            field.boundsMaterial = new Material((Shader)null) { name = "boundsMaterial" };
            field.chunkRef = Chunk();
            level.fieldCreatorReference = field;
            level.playerReference = PlayerPrefab();

            inventory.flagPrefab = Feature<Flag>("Flag");
            inventory.mineFlagPrefab = Feature<MineFlag>("MineFlag");
            inventory.landminePrefab = Feature<Landmine>("Landmine");
            inventory.landminePrefab.mineBlastPrefab = Blast<LandmineBlast>("LandmineBlast");
            inventory.landminePrefab.explosionEffect = Model("landmineExplosion");
            inventory.lurePrefab = Feature<Lure>("Lure");
            inventory.mineLurePrefab = Feature<MineLure>("MineLure");
            inventory.revealerPrefab = Feature<Revealer>("Revealer");
            inventory.shotgunBlastPrefab = Blast<ShotgunBlast>("ShotgunBlast");

            ComboEffect comboEffect = Make<ComboEffect>("ComboEffect", typeof(TextMesh), typeof(MeshRenderer));
            // The shadow is a child TextMesh of the combo text, which is the case Program.Screen
            // leaves out.
            Make("ComboShadow", typeof(TextMesh), typeof(MeshRenderer)).transform.parent = comboEffect.transform;
            comboEffect.comboSounds = new[] { Clip("comboSound") };
            comboEffect.flagModel = Model("flagModel", typeof(AnimatedSpriteSheet));
            comboEffect.progressModel = Model("progressModel", typeof(AnimatedSpriteSheet));
            comboEffect.killModel = Model("killModel", typeof(AnimatedSpriteSheet));
            combo.comboPrefab = comboEffect;
            return level.gameObject;
        }

        static PathChunk Chunk()
        {
            PathChunk chunk = Make<PathChunk>("PathChunk");
            chunk.plotRef = PlotPrefab();
            chunk.landminePowerupReference = Feature<LandminePowerup>("LandminePowerup");
            chunk.lurePowerupReference = Feature<LurePowerup>("LurePowerup");
            chunk.shotgunPowerupReference = Feature<ShotgunPowerup>("ShotgunPowerup");
            chunk.invinciblePowerupReference = Feature<InvinciblePowerup>("InvinciblePowerup");
            chunk.revealerPowerupReference = Feature<RevealerPowerup>("RevealerPowerup");
            chunk.healthpackPowerupReference = Feature<HealthpackPowerup>("HealthpackPowerup");
            // One zombie prefab is made for each Zombie.Kind value, in the enum's order, and the
            // same array is shared by the chunk and all three spawners.
            Zombie[] zombies = Enum.GetValues(typeof(Zombie.Kind)).Cast<Zombie.Kind>().Select(ZombiePrefab).ToArray();
            chunk.zombieReferences = zombies;
            chunk.discoverySpawner = Spawner<DiscoveryZombieSpawner>("DiscoveryZombieSpawner", zombies);
            chunk.immediateSpawner = Spawner<ImmediateZombieSpawner>("ImmediateZombieSpawner", zombies);
            chunk.zombieDenPrefab = Spawner<ZombieDen>("ZombieDen", zombies);
            chunk.zombieTrigger = Feature<ZombieTrigger>("ZombieTrigger");
            chunk.objectiveReference = Feature<HomeBase>("HomeBase");
            chunk.objectiveReference.objectiveEffectPrefab = Effect<GenericPlotEffect>("objectiveEffect");
            return chunk;
        }

        static T Spawner<T>(string name, Zombie[] zombies) where T : ZombieSpawner
        {
            T spawner = Feature<T>(name);
            // A single wave size of 1 and a half-second spawn delay.
            spawner.waveSizes = new[] { 1 };
            spawner.spawnDelay = 0.5f;
            spawner.allZombies = zombies;
            spawner.mushroomsOnly = zombies.Where(z => z.kind == Zombie.Kind.Mushroom).ToArray();
            // Rabbits first, then every other kind, with each group keeping its order: kinds Fox,
            // Rabbit, Bear become Rabbit, Fox, Bear.
            spawner.rabbitsOnTop = zombies.Where(z => z.kind == Zombie.Kind.Rabbit).Concat(zombies.Where(z => z.kind != Zombie.Kind.Rabbit)).ToArray();
            return spawner;
        }

        static Plot PlotPrefab()
        {
            Plot plot = Make<Plot>("Plot");
            plot.modelReference = Model("tile", typeof(SpriteSheet));
            plot.numberEffectPrefab = Effect<NumberEffect>("NumberEffect");
            plot.hilightEffectPrefab = Effect<HilightEffect>("HilightEffect");
            plot.clickHilightEffectPrefab = Effect<ClickHilightEffect>("ClickHilightEffect");
            plot.spawnEffectPrefab = Effect<GenericPlotEffect>("SpawnEffect");
            plot.borderPlotEffectPrefab = Effect<GenericPlotEffect>("BorderEffect");
            // The mine is built like any plot feature, with an AudioSource and an animated model,
            // and then gets its blast, scar, explosion and charred-flag pieces.
            Mine mine = Feature<Mine>("Mine");
            mine.mineBlastPrefab = Blast<MineBlast>("MineBlast");
            mine.mineScarEffect = Effect<GenericPlotEffect>("MineScar");
            mine.explosionEffect = Model("mineExplosion");
            mine.charredFlagModel = MakeDoodad("charredFlag", Doodad.Height.Tiny);
            plot.minePrefab = mine;
            plot.sparklePrefab = Fill(Make<Sparkle>("Sparkle"));
            // The field's default, 0.1 of the way a second, would take minutes to reach the player.
            plot.sparklePrefab.movementFraction = 5f;
            plot.sparklePrefab.modelReference = Model("sparkleModel");
            Borders borders = Make<Borders>("Borders");
            borders.borderPrefab = Make<Border>("Border", typeof(MeshRenderer));
            plot.bordersPrefab = borders;
            plot.doodadHolderPrefab = Make<DoodadHolder>("DoodadHolder");
            // These names, with "(Clone)" added when they are instantiated, and
            // "IncorrectFlagEffect" are what Program.Board matches to draw 'v', 'm' and 'x';
            // renaming them here loses those marks on the map.
            plot.correctFlagDoodad = MakeDoodad("correctFlagDoodad", Doodad.Height.Tiny);
            plot.incorrectFlagDoodad = MakeDoodad("incorrectFlagDoodad", Doodad.Height.Tiny);
            plot.umarkedMineDoodad = MakeDoodad("unmarkedMineDoodad", Doodad.Height.Tiny);
            plot.incorrectFlagDoodadEffect = Effect<GenericPlotEffect>("IncorrectFlagDoodadEffect");
            plot.correctFlagEffect = Effect<GenericPlotEffect>("CorrectFlagEffect");
            plot.incorrectFlagEffect = Effect<GenericPlotEffect>("IncorrectFlagEffect");
            plot.unmarkedMineEffect = Effect<GenericPlotEffect>("UnmarkedMineEffect");
            return plot;
        }

        static Player PlayerPrefab()
        {
            Player player = Make<Player>("Player", typeof(AudioSource));
            player.modelReference = CharacterModel("playerModel");
            player.gameObject.AddComponent<MouseController>();
            // Flags, obstacles and revealed mines are impassable for the player.
            GroundRules rules = player.GetComponent<GroundRules>();
            rules.flagCost = -1; rules.obstacleCost = -1; rules.revealedMineCost = -1;
            // The player's solid body has radius 0.3; the invincibility aura is a trigger sphere
            // of radius 0.6, twice that, so it meets things before the body does.
            player.gameObject.AddComponent<SphereCollider>().radius = 0.3f;
            player.invincibilityEffectPrefab = Make<Invincible>("Invincible");
            player.invincibilityEffectPrefab.modelReference = Model("invincibleModel");
            SphereCollider aura = player.invincibilityEffectPrefab.gameObject.AddComponent<SphereCollider>();
            aura.isTrigger = true;
            aura.radius = 0.6f;
            player.bloodSplatterPrefab = Make<TileSprite>("bloodSplatter");
            player.gibletsPrefab = Model("giblets");
            player.damagedPrefab = Model("damaged");
            return player;
        }

        static Zombie ZombiePrefab(Zombie.Kind kind)
        {
            bool mushroom = kind == Zombie.Kind.Mushroom;
            // Mushrooms are the only kind built as SuicideZombie, which later gets a blast; each
            // prefab is named after its kind.
            Zombie zombie = mushroom ? Make<SuicideZombie>(kind.ToString(), typeof(AudioSource)) : Make<Zombie>(kind.ToString(), typeof(AudioSource));
            zombie.kind = kind;
            zombie.modelReference = CharacterModel(kind + "Model");
            // Rabbits, wolves and mushrooms are the weakest: the puzzle levels allow only them.
            zombie.difficultyMultiplier = kind == Zombie.Kind.Rabbit || kind == Zombie.Kind.Wolf || mushroom ? 0.1f
                : kind == Zombie.Kind.Bear ? 2f : 1f;
            // Each kind gets exactly one controller; every kind not named here, mushrooms
            // included, gets ShambleTowardsPlayerController.
            Type controller = kind == Zombie.Kind.Rabbit ? typeof(HoppingController)
                : kind == Zombie.Kind.Fox ? typeof(WanderController)
                : kind == Zombie.Kind.Bear ? typeof(LineController)
                : kind == Zombie.Kind.Snail ? typeof(ShambleTowardsNearbyPlayerController)
                : typeof(ShambleTowardsPlayerController);
            zombie.gameObject.AddComponent(controller);
            if (mushroom) ((SuicideZombie)zombie).blastPrefab = Blast<ZombieBlast>("ZombieBlast");
            SphereCollider body = zombie.gameObject.AddComponent<SphereCollider>();
            body.isTrigger = true;
            // The zombie's body is a trigger, not a solid collider, with radius 0.4.
            body.radius = 0.4f;
            // Layer 9: the shotgun's raycast looks for zombies there.
            zombie.gameObject.layer = 9;
            zombie.bloodSplatterPrefab = Make<TileSprite>("bloodSplatter");
            zombie.gibletsPrefab = Model("giblets");
            return zombie;
        }

        // A blast lives a few fixed steps and acts on what its trigger sphere meets; it reaches the
        // neighbouring plots.
        static T Blast<T>(string name) where T : MonoBehaviour
        {
            T blast = Make<T>(name);
            SphereCollider sphere = blast.gameObject.AddComponent<SphereCollider>();
            sphere.isTrigger = true;
            // With plots one unit apart, a radius of 1.5 covers all eight surrounding plots, the
            // diagonal ones at about 1.41, but not plots two away at distance 2.
            sphere.radius = 1.5f;
            return blast;
        }

        static T Feature<T>(string name) where T : PlotComponent
        {
            T feature = Make<T>(name, typeof(AudioSource));
            // The model is named after the feature with "Model" appended, so "Flag" gets
            // "FlagModel".
            feature.modelReference = Model(name + "Model", typeof(AnimatedSpriteSheet));
            return feature;
        }

        static T Effect<T>(string name) where T : PlotEffect
        {
            // Each effect gets a MeshRenderer and a SpriteSheet, both filled through Make.
            return Make<T>(name, typeof(MeshRenderer), typeof(SpriteSheet));
        }

        static T Icon<T>(string name, Vector2 offset) where T : Component
        {
            GameObject g = Make(name);
            // Each icon gets its own 64×64 texture, named after the icon.
            g.AddComponent<GUITexture>().texture = new Texture2D(64, 64) { name = name };
            // When T is GUITexture, the component just added is returned instead of adding a
            // second one.
            T icon = typeof(T) == typeof(GUITexture) ? g.GetComponent<T>() : g.AddComponent<T>();
            // Only SimpleIcon types take the offset; any other type ignores it.
            if (icon is SimpleIcon) ((SimpleIcon)(object)icon).offset = offset;
            return Fill(icon);
        }

        static Tally TallyPrefab(string name, int count)
        {
            Tally tally = Icon<Tally>(name, Vector2.zero);
            // The count textures are 32×32 and named after the tally with an index, from 0 up to
            // count - 1.
            tally.counts = Textures(name, count, 32, 32);
            return tally;
        }

        // A character's model: one single-frame animation for each Anim the sprite plays.
        static GameObject CharacterModel(string name)
        {
            GameObject model = Model(name, typeof(CharacterAnimatedSprite));
            // Every Anim value gets a definition at 5 frames a second, so any animation the sprite
            // asks for exists.
            model.GetComponent<CharacterAnimatedSprite>().animDefs = Enum.GetValues(typeof(CharacterAnimatedSprite.Anim))
                .Cast<CharacterAnimatedSprite.Anim>().Select(anim => new CharacterAnimatedSprite.AnimationDefinition { anim = anim, frameRate = 5f }).ToArray();
            return model;
        }

        static GameObject Model(string name, params Type[] components)
        {
            GameObject model = Make(name, typeof(MeshRenderer));
            // Components already on the model are not added again, so asking for MeshRenderer does
            // not duplicate it; unlike in Make, these extra components are not passed to Fill.
            foreach (Type t in components) if (model.GetComponent(t) == null) model.AddComponent(t);
            return model;
        }

        static GameObject Make(string name, params Type[] components)
        {
            GameObject g = new GameObject(name);
            // Each listed component is filled as soon as it is added, before the next one.
            foreach (Type t in components) Fill(g.AddComponent(t));
            return g;
        }

        static T Make<T>(string name, params Type[] components) where T : Component
        {
            // T is added last, after the listed components, and is then filled.
            return Fill(Make(name, components).AddComponent<T>());
        }

        static Texture2D[] Textures(string name, int count, int width, int height)
        {
            // For example, "groundTextures" with a count of 5 gives groundTextures0 to
            // groundTextures4.
            return Enumerable.Range(0, count).Select(i => new Texture2D(width, height) { name = name + i }).ToArray();
        }

        static AudioClip Clip(string name) { return new AudioClip { name = name }; }

        // Blank art and silent clips, named after their fields, for every texture, clip and style
        // the component reads and the scene leaves unset.
        static T Fill<T>(T component) where T : Component
        {
            // Only public instance fields are checked, and only those still null, so a value set
            // before Fill survives, and one set after it replaces the blank.
            foreach (FieldInfo f in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (f.GetValue(component) != null) continue;
                // Fields declared as Texture also receive a Texture2D.
                if (f.FieldType == typeof(Texture2D) || f.FieldType == typeof(Texture)) f.SetValue(component, Blank(f.Name));
                else if (f.FieldType == typeof(AudioClip)) f.SetValue(component, Clip(f.Name));
                else if (f.FieldType == typeof(GUIStyle)) f.SetValue(component, new GUIStyle());
            }
            return component;
        }

        static Texture2D Blank(string name)
        {
            string n = name.ToLowerInvariant();
            // Size is chosen by field name. A name containing background, screen or slide, or
            // exactly credits, gets 800×600. Otherwise a name ending in up, over, down or
            // downbutton gets a 128×64 button. Everything else gets 64×64. The screen test runs
            // first, so "backgroundUp" gets 800×600.
            bool screen = n.Contains("background") || n.Contains("screen") || n.Contains("slide") || n == "credits";
            bool button = n.EndsWith("up") || n.EndsWith("over") || n.EndsWith("down") || n.EndsWith("downbutton");
            return screen ? new Texture2D(800, 600) { name = name } : button ? new Texture2D(128, 64) { name = name } : new Texture2D(64, 64) { name = name };
        }
    }
}
