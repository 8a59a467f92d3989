// The start: launches the game in the scene "mainMenu" and plays it from typed input, one command a
// line, printing what the screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Start
{
    /// <summary>
    /// Drives the game from standard input with no screen. Main reads the options, Launch resets
    /// the engine and loads the first scene, and each input line then goes to Command, which turns
    /// it into simulated mouse and key input plus a number of engine frames. Time passes only
    /// through Frames, so nothing in the game moves between commands unless a command advances
    /// frames. The "screen" and "board" commands print state instead of acting: Screen lists the
    /// visible GUI, texts and sounds, and Board draws a character map of the field around the
    /// player with a status line.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Options may come in any order. An unknown option, or --seed or --prefs with nothing
        /// after it, prints the usage line and returns 2 before anything launches. The end of input
        /// or a "quit" command both lead to a return of 0.
        /// </summary>
        public static int Main(string[] args)
        {
            int? seed = null;
            string prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".minefield-prefs");
            bool development = false;
            for (int i = 0; i < args.Length; i++)
            {
                // The pre-increment consumes the option's value, so the loop does not read that
                // value again as an option.
                if (args[i] == "--seed" && i + 1 < args.Length) seed = int.Parse(args[++i], CultureInfo.InvariantCulture);
                else if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
                else if (args[i] == "--development") development = true;
                else { Console.Error.WriteLine("usage: [--seed N] [--prefs FILE] [--development]"); return 2; }
            }
            Launch(seed, prefs, development);
            string line;
            while ((line = Console.ReadLine()) != null)
                if (!Command(line)) break;
            return 0;
        }

        /// Starts the game as a fresh launch does: preferences read, scenes registered, "mainMenu" loaded.
        public static void Launch(int? seed, string prefsFile, bool development)
        {
            Engine.Reset();
            // With no seed the tick count is used, so runs differ from each other; the same --seed
            // puts Random in the same state on every run.
            UnityEngine.Random.seed = seed ?? Environment.TickCount;
            PlayerPrefs.Open(prefsFile);
            Debug.isDebugBuild = development;
            Application.dataPath = Path.Combine(AppContext.BaseDirectory, "data");
            // Registration must come before the load, since "mainMenu" is looked up among the
            // registered builders; the seed, preferences, debug flag and data path are all set
            // before any scene is built.
            Scenes.Register();
            Engine.LoadLevelNow("mainMenu");
        }

        /// Runs one typed command; false ends the run.
        public static bool Command(string line)
        {
            // Everything from '#' onward is dropped, so input scripts can carry comments; a blank
            // or comment-only line does nothing and keeps the run going.
            int hash = line.IndexOf('#');
            if (hash >= 0) line = line.Substring(0, hash);
            // A null separator splits on any whitespace, and empty entries are removed, so runs of
            // spaces or tabs count as a single gap.
            string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return true;
            try
            {
                switch (w[0])
                {
                    case "frames": Frames(int.Parse(w[1], CultureInfo.InvariantCulture)); break;
                    // Time is converted at 30 frames a second and rounded: "seconds 1.5" gives 1.5
                    // × 30 = 45 frames.
                    case "seconds": Frames((int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) * 30)); break;
                    case "click": Click(0, GuiPoint(w)); break;
                    case "rclick": Click(1, GuiPoint(w)); break;
                    // Only moves the pointer, with no press, and lets one frame pass so the game
                    // sees the new position.
                    case "move": Input.mousePosition = GuiPoint(w); Frames(1); break;
                    // "tile" and "rtile" take field x and z instead of pixels, and click wherever
                    // that spot falls on screen.
                    case "tile": Click(0, TilePoint(w)); break;
                    case "rtile": Click(1, TilePoint(w)); break;
                    // The key is down for exactly one frame and up for the next, like a tap.
                    // "hold" and "release" change the key state without advancing time, so a
                    // "frames" command must follow before the game sees the change.
                    case "key": Input.PressKey(Key(w[1])); Frames(1); Input.ReleaseKey(Key(w[1])); Frames(1); break;
                    case "hold": Input.PressKey(Key(w[1])); break;
                    case "release": Input.ReleaseKey(Key(w[1])); break;
                    case "screen": Screen(); break;
                    case "board": Board(); break;
                    case "quit": return false;
                    default: Console.WriteLine("unknown command: " + w[0]); break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                // The filter catches a missing argument (IndexOutOfRangeException from w[1]), an
                // unparsable number (FormatException) and an unknown key name (ArgumentException
                // from Enum.Parse); the run continues after the message.
                Console.WriteLine("bad command: " + line.Trim());
            }
            return true;
        }

        static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }

        /// <summary>
        /// Names are matched against KeyCode members ignoring case, so "key space" and "key Space"
        /// give the same key.
        /// </summary>
        static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

        // GUI pixels (origin top left) to the mouse's screen pixels (origin bottom left).
        static Vector3 GuiPoint(string[] w)
        {
            float x = float.Parse(w[1], CultureInfo.InvariantCulture), y = float.Parse(w[2], CultureInfo.InvariantCulture);
            // On a screen 600 pixels high, "click 100 50" puts the mouse at (100, 550).
            // UnityEngine.Screen is written out in full because this class's own Screen method
            // hides that name.
            return new Vector3(x, UnityEngine.Screen.height - y, 0);
        }

        /// <summary>
        /// The point lies on the ground plane (y 0) at the given x and z and is projected by the
        /// main camera; the projection's depth is dropped and replaced by 0.
        /// </summary>
        static Vector3 TilePoint(string[] w)
        {
            Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), 0, float.Parse(w[2], CultureInfo.InvariantCulture)));
            return new Vector3(p.x, p.y, 0);
        }

        /// <summary>
        /// Each click takes two frames: the button is down during the first and up before the
        /// second, so the game sees a press followed by a release.
        /// </summary>
        static void Click(int button, Vector3 at)
        {
            Input.mousePosition = at;
            Input.PressButton(button);
            Frames(1);
            Input.ReleaseButton(button);
            Frames(1);
        }

        static void Screen()
        {
            // The GUI elements drawn in the most recent frame come first, then each enabled
            // GUITexture and GUIText with its screen rectangle.
            foreach (GUI.Element e in GUI.LastFrame) Console.WriteLine(e);
            foreach (GameObject g in Engine.LiveObjects.ToList())
            {
                GUITexture t = g.GetComponent<GUITexture>();
                if (t != null && t.enabled) Console.WriteLine("GUITexture " + t.GetScreenRect() + " " + (t.texture == null ? "-" : t.texture.name));
                GUIText text = g.GetComponent<GUIText>();
                if (text != null && text.enabled) Console.WriteLine("GUIText " + text.GetScreenRect() + " \"" + text.text + "\"");
                TextMesh mesh = g.GetComponent<TextMesh>(); // pop-up texts; their shadows are left out
                // A TextMesh whose parent also has one is a shadow, such as the combo effect's
                // child built in Scenes, and is skipped so each pop-up prints once; line breaks
                // are folded into spaces.
                if (mesh != null && mesh.renderer.enabled && (g.transform.parent == null || g.transform.parent.GetComponent<TextMesh>() == null))
                    Console.WriteLine("TextMesh \"" + mesh.text.Trim().Replace('\n', ' ') + "\"");
            }
            // If no object has that name, or it has no AudioSource, the music line is left out.
            GameObject maestro = GameObject.Find("TheMaestro");
            if (maestro != null && maestro.audio != null)
                Console.WriteLine("music: " + (maestro.audio.clip == null ? "-" : maestro.audio.clip.name) + (maestro.audio.isPlaying ? " playing" : " stopped"));
            Console.WriteLine("volume: " + AudioListener.volume.ToString(CultureInfo.InvariantCulture));
            foreach (string clip in AudioSource.Played) Console.WriteLine("sound: " + clip);
            // Clearing the list means each "screen" reports only the sounds played since the
            // previous one.
            AudioSource.Played.Clear();
        }

        static void Board()
        {
            FieldCreator field = Level.Field();
            global::Player player = Level.Player();
            if (field == null) { Console.WriteLine("no field"); return; }
            // Without a player, the map centres on the camera's last followed position, so it can
            // still be drawn.
            Vector3 centre = player != null ? player.transform.position : Camera.main.GetComponent<FollowCamera>().lastTargetPosition;
            int px = Mathf.RoundToInt(centre.x), pz = Mathf.RoundToInt(centre.z);
            // Zombie positions are gathered once, so checking each cell does not search every
            // object again.
            List<Vector3> zombies = Engine.LiveObjects.Select(g => g.GetComponent<Zombie>()).Where(z => z != null).Select(z => z.transform.position).ToList();
            // What the end menu's reveal leaves: doodads sit in a holder on their plot, effects on the plot's spot.
            Dictionary<(int, int), char> marks = new Dictionary<(int, int), char>();
            foreach (GameObject g in Engine.LiveObjects)
            {
                char mark = g.name == "correctFlagDoodad(Clone)" ? 'v' : g.name == "unmarkedMineDoodad(Clone)" ? 'm' : g.name == "IncorrectFlagEffect" ? 'x' : ' ';
                if (mark == ' ') continue;
                // A doodad sits in its holder, which sits on the plot, so the grandparent's
                // position is the plot's. The names matched above come from Scenes, and cloned
                // doodads carry "(Clone)". When two marks round to the same cell, the later object
                // wins.
                Vector3 at = mark == 'x' ? g.transform.position : g.transform.parent.parent.position;
                marks[(Mathf.RoundToInt(at.x), Mathf.RoundToInt(at.z))] = mark;
            }
            // The map has fifteen rows, from ten ahead of the player down to four behind, with
            // higher z printed first; each row holds 21 cells from ten left to ten right. With the
            // player at 5,20 it prints z 30 down to 16 and x -5 to 15.
            for (int z = pz + 10; z >= pz - 4; z--)
            {
                char[] row = new char[21];
                for (int x = px - 10; x <= px + 10; x++)
                    row[x - px + 10] = Cell(field.GetPlot(x, z), x, z, player != null && x == px && z == pz, zombies, marks);
                Console.WriteLine(new string(row));
            }
            Inventory inv = Level.GetInventory();
            Level level = (Level)UnityEngine.Object.FindObjectOfType(typeof(Level));
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
                "player {0},{1} health {2} score {3} shells {4} lures {5} bombs {6} radars {7} state {8}",
                px, pz, inv.counts[Inventory.Item.Health], inv.score, inv.counts[Inventory.Item.Shotgun], inv.counts[Inventory.Item.Lure],
                inv.counts[Inventory.Item.Landmine], inv.counts[Inventory.Item.Revealer], level.state));
        }

        /// <summary>
        /// The checks run in priority order and the first match decides the character: off the
        /// field, player, zombie, end-of-level mark, surface item, revealed mine, blocked,
        /// unrevealed, and last the mine count. For example, 3 neighbouring mines give '0' + 3 =
        /// '3', and none gives '.'.
        /// </summary>
        static char Cell(Plot plot, int x, int z, bool isPlayer, List<Vector3> zombies, Dictionary<(int, int), char> marks)
        {
            if (plot == null) return ' ';
            if (isPlayer) return '@';
            if (zombies.Any(p => Mathf.RoundToInt(p.x) == x && Mathf.RoundToInt(p.z) == z)) return 'Z';
            char mark;
            if (marks.TryGetValue((x, z), out mark)) return mark;
            if (plot.GetSurfaceComponent<HomeBase>() != null) return 'H';
            if (plot.GetSurfaceComponent<Powerup>() != null) return '+';
            if (plot.GetSurfaceComponent<Lure>() != null) return 'L';
            if (plot.GetSurfaceComponent<Flag>() != null) return 'F';
            if (plot.GetSurfaceComponent<Landmine>() != null) return 'B';
            // A mine under an unrevealed plot is not drawn, so the map keeps hidden mines hidden.
            if (plot.isRevealed && plot.GetGroundComponent<Mine>() != null) return '*';
            if (plot.isBlocked) return '#';
            if (!plot.isRevealed) return '?';
            return plot.nearbyMines == 0 ? '.' : (char)('0' + plot.nearbyMines);
        }
    }
}
