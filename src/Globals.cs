using System;
using System.Collections.Generic;
using System.Linq;
using ElysiumSkies.Common;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.Maps;
using ElysiumSkies.Common.Math;
using ElysiumSkies.Common.Screens;
using ElysiumSkies.Common.Sprites;
using ElysiumSkies.Common.Time;
using ElysiumSkies.Common.UI;
using ElysiumSkies.Data;

namespace ElysiumSkies
{
    /// <summary>
    /// Game-wide state shared by the screens: the virtual screen, the player and map, load
    /// progress, the dice and the save slot.
    /// </summary>
    public static class Globals
    {
        /// <summary>
        /// The portrait screen every screen lays out on; ScreenManager scales it to the resolution.
        /// </summary>
        public const int VirtualWidth = 768;
        public const int VirtualHeight = 1280;
        public const int TileWidth = 32;
        public const int TileHeight = 32;
        public const int PlayerWidth = 32;
        public const int PlayerHeight = 48;

        public static string Version { get; } = VersionList.Version(VersionList.Items.Count - 1);

        public static int ResolutionWidth { get; set; } = VirtualWidth;
        public static int ResolutionHeight { get; set; } = VirtualHeight;
        public static bool LowAPIVersion { get; set; }
#if DEBUG
        public static bool IsDebug { get; set; } = true;
#else
        public static bool IsDebug { get; set; }
#endif

        public static Random Random { get; } = new Random();
        public static DiceRoller Dice { get; } = new DiceRoller(Random);
        public static Camera Camera { get; } = new Camera(VirtualWidth, VirtualHeight);
        public static TimeTracker Time { get; set; } = new TimeTracker();
        public static TimeSpan RunningTime { get; set; }

        public static int LoadCount { get; set; }
        public static int LoadTotal { get; set; }
        public static string LoadMessage { get; set; }
        public static bool IsLoading { get; set; }
        public static bool ReadyToLoad { get; set; }
        public static bool IsSaving { get; set; }

        public static Player Player { get; set; }
        public static string PlayerName { get; set; }
        public static Gender PlayerGender { get; set; }
        public static SpriteSheet Tileset { get; set; }
        public static int Steps { get; set; }
        public static int DangerCounter { get; set; }
        public static bool IsTorchLit { get; set; }
        public static bool IsRaining { get; set; }
        public static bool ShowTutorial { get; set; } = true;
        public static bool ClassicNPCMovement { get; set; }
        public static bool CombatDisabled { get; set; }
        public static bool Gore { get; set; } = true;
        public static VirtualControlPosition VirtualControlPosition { get; set; }
        public static VirtualControlSize VirtualControlSize { get; set; }

        public static Map CurrentMap { get; set; }
        public static Map PreviousMap { get; set; }
        public static string RegionName { get; set; }
        public static Action OnMapChange { get; set; }

        public static Enemy CurrentEnemy { get; set; }
        public static Enemy ForcedEncounter { get; set; }
        public static Action<Screen> ForcedEncounterComplete { get; set; }
        public static bool ForcedBackdrop { get; set; }
        public static TextureNames ForcedBackdropName { get; set; }

        public static SaveFile SelectedSaveFile { get; set; }
        public static int SelectedSaveSlot { get; set; }

        private static int _stepsCounted;

        public static int RollD20()
        {
            return Dice.Roll(Common.Math.Dice.D20);
        }

        public static int RollD100()
        {
            return Dice.Roll(Common.Math.Dice.D100);
        }

        public static float NextFloat(float min, float max)
        {
            return Random.NextFloat(min, max);
        }

        /// <summary>
        /// Makes the named map current; openMap starts its song and ambient sounds, and every
        /// change is announced through OnMapChange.
        /// </summary>
        public static void ChangeMap(MapNames name, bool openMap = true)
        {
            PreviousMap = CurrentMap;
            CurrentMap = Database.Maps[name];
            if (openMap)
            {
                CurrentMap.OnOpen();
            }
            OnMapChange?.Invoke();
        }

        public static string MapNameToString(MapNames name)
        {
            return Enum.GetName(typeof(MapNames), name);
        }

        /// <summary>
        /// Called after each move: a step taken on an encounter zone adds a d20 roll to the danger
        /// counter; when it reaches the zone's encounter rate the counter restarts and a battle
        /// begins.
        /// </summary>
        public static bool IsEncounter()
        {
            var stepTaken = Steps != _stepsCounted;
            _stepsCounted = Steps;
            if (!stepTaken || CombatDisabled || CurrentMap == null || Player == null)
            {
                return false;
            }

            var layer = CurrentMap.Layers.FirstOrDefault(x => x.Name == "Encounters");
            if (layer == null)
            {
                return false;
            }

            var zone = layer.Data[(int)Player.Position.X, (int)Player.Position.Y];
            if (zone < 0 || zone >= Database.EncounterList.Count)
            {
                return false;
            }

            DangerCounter += RollD20();
            if (DangerCounter < Database.EncounterList[zone].EncounterRate)
            {
                return false;
            }

            DangerCounter = 0;
            return true;
        }

        /// <summary>
        /// Writes the game into the selected slot and shows the saving icon.
        /// </summary>
        public static void Save()
        {
            SelectedSaveFile.Save(SaveFile.GetFilename(SelectedSaveSlot));
            IsSaving = true;
        }

        public static void Autosave()
        {
            // The autosave keeps the slot it came from, so Continue Quest saves go back there.
            SaveFiles.Autosave = new SaveFile(SelectedSaveSlot, new List<string>());
            SaveFiles.Autosave.Save(SaveFile.AutosaveFilename);
        }
    }
}
