/*
 * Holds game-wide settings in a ScriptableObject that registers itself as the static instance g
 * when enabled, so the last instance enabled wins. LevelSettings carries the tuning values for one
 * level plus its segment pattern, which it can step through in order or search by distance.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameSettings : ScriptableObject {
    public const int minPathWidth = 4;
    public const int maxPathWidth = 20;
    public const float maxMineDensity = 1;

    public static GameSettings g;

    public static class PowerupFunctionSet {
        public const int RiseOnlyOne = 1, RiseOnlyTwo = 2, RiseOnlyThree = 3, RiseOnlyFour = 4;
    }

    public GameSettings.LevelSettings level;

    /// <summary>
    /// Shortcut for g.level, which throws if no settings instance has been enabled yet.
    /// </summary>
    public static LevelSettings l {
        get {
            return g.level;
        }
    }

    void OnEnable() {
        Debug.Log("Enablement!");

        DontDestroyOnLoad(this);

        g = this;
    }

    public class LevelSettings {
        public string LEVELID = "";
        public string name = "";

        public enum Kind {
            Puzzle, Speed
        }

        public Kind kind;

        public float difficultyPerDistance = .01f;
        public float maxDifficulty = 999;
        public float baseDifficulty;
        public float difficultyPerTime;

        public float maxZombieDifficulty = 10;
        public float maxZombieDensity = 999;
        public float baseZombieDensity;

        public int maxMineCounter = 8;
        public float maxMineDensity = 1;
        public float baseMineDensity = 0;

        public float baseEventUpdateInterval;

        public float basePowerupDensity = .5f;

        public float doodadDensity = 0.2f;

        private int levelLength;
        public int pathWidthModifier;

        public int tileSet;
        public int doodadSet;
        public int zombieSet;
        public int powerupSet;

        public LevelSegmentPattern pattern;
        private IEnumerator<LevelSegment> segmentEnum;

        public LevelSettings() {
            pattern = new LevelSegmentPattern(LevelSegmentPattern.Type.Linear);
        }

        /// <summary>
        /// The enumerator is created on first use and kept afterwards, so successive calls advance
        /// through the pattern's segments; MoveNext's result is not checked.
        /// </summary>
        public LevelSegment NextSegment() {
            if(segmentEnum == null) {
                segmentEnum = pattern.GetEnumerator();
            }

            segmentEnum.MoveNext();
            return segmentEnum.Current;
        }

        /// <summary>
        /// The value is cached, but zero means not computed yet, so a pattern of length 0 is
        /// measured again on every call.
        /// </summary>
        public int LevelLength() {
            if(levelLength != 0)
                return levelLength;

            levelLength = pattern.Length();
            return levelLength;
        }

        /// <summary>
        /// Segments cover consecutive ranges of distance. With lengths 10 and 5, distances 0 to 9
        /// give the first, 10 to 14 the second, and 15 or more returns null.
        /// </summary>
        public LevelSegment SegmentAt(int distance) {
            int curDist = 0;
            foreach(LevelSegment ls in pattern.segments) {
                if(curDist + ls.length > distance) {
                    return ls;
                }
                else {
                    curDist += ls.length;
                }
            }

            return null;
        }
    }
}
