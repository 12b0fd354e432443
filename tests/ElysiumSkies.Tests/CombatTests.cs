using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using ElysiumSkies.Common;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Screens;
using ElysiumSkies.Common.UI;
using ElysiumSkies.Screens;
using Microsoft.Xna.Framework;
using Xunit;

namespace ElysiumSkies.Tests
{
    /// <summary>
    /// The loaded game at the title.
    /// </summary>
    public sealed class CombatGame : IDisposable
    {
        public GameDriver Driver { get; } = new GameDriver();

        public CombatGame()
        {
            Driver.RunUntilScreen(ScreenNames.Title);
        }

        public void Dispose()
        {
            Driver.Dispose();
        }
    }

    /// <summary>
    /// Fights in the loaded game: a level 1 hero on the world map's first encounter zone (Bat and
    /// Rat) meets an enemy in the real CombatScreen, whose turns are called as its state machine
    /// calls them.
    /// </summary>
    [Collection("Globals")]
    public class CombatTests : IClassFixture<CombatGame>
    {
        private static readonly GameTime Frame = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(16));
        private readonly ScreenManager _screens;

        public CombatTests(CombatGame game)
        {
            _screens = game.Driver.Game.ScreenManager;
            var save = new List<string> { "1", "Hero", "00:10:00", "Male", "World", "10,10", "15/15", "12/12", "0", "5", "1", "5", "5", "0", "Noon",
                                          "Fist", "Clothes", "No Shield", "Fist", "Clothes", "No Shield", "Potion,Tonic", "Cure,Fire" };
            Globals.Player = new Player(new SaveFile(1, save));
            Globals.SelectedSaveSlot = 1;
            Globals.ForcedBackdrop = false;
        }

        private CombatScreen Fight(Enemy enemy)
        {
            Globals.ForcedEncounter = enemy;
            _screens.ChangeScreen(ScreenNames.Combat);
            return (CombatScreen)_screens.ActiveScreen;
        }

        private static Enemy Monster(int hp, int attack, int defense)
        {
            var enemy = Database.Enemy(EnemyNames.Rat).AttackIs(attack).DefenseIs(defense);
            enemy.MaxHP = hp;
            return enemy;
        }

        private static object Call(CombatScreen screen, string name, params object[] args)
        {
            var method = typeof(CombatScreen).GetMethods(BindingFlags.NonPublic | BindingFlags.Instance)
                                             .Single(x => x.Name == name && x.GetParameters().Length == args.Length && (args.Length == 0 || x.GetParameters()[0].ParameterType == args[0].GetType()));
            return method.Invoke(screen, args);
        }

        private static T Field<T>(CombatScreen screen, string name)
        {
            return (T)typeof(CombatScreen).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
        }

        private static string State(CombatScreen screen)
        {
            return Field<FiniteStateMachine>(screen, "_playerMachine").GetStateName();
        }

        [Fact]
        public void ARandomFightTakesAnEnemyOfTheZoneOnItsGroundAndAForcedFightItsOwn()
        {
            var screen = Fight(null);

            Assert.Contains(Globals.CurrentEnemy.Id, new[] { EnemyNames.Bat, EnemyNames.Rat });
            Assert.Equal(Globals.CurrentEnemy.MaxHP, Globals.CurrentEnemy.HP);
            Assert.Same(Database.Textures[TextureNames.GrasslandBackdrop], Field<object>(screen, "_backdrop"));

            Globals.ForcedBackdrop = true;
            Globals.ForcedBackdropName = TextureNames.Beach;
            screen = Fight(Database.Enemy(EnemyNames.BeachRat));
            Assert.Equal(EnemyNames.BeachRat, Globals.CurrentEnemy.Id);
            Assert.Same(Database.Textures[TextureNames.Beach], Field<object>(screen, "_backdrop"));
        }

        [Fact]
        public void AForcedFightWithAWolfLastsUntilItsTenHpAreTaken()
        {
            var wolf = Database.Enemy(EnemyNames.Wolf);
            var screen = Fight(wolf);
            Assert.Equal(10, wolf.HP);

            var blows = 0;
            while (State(screen) != "Win")
            {
                Call(screen, "PlayerAttack", Frame);
                blows++;
            }
            // The hero's attack of 6 deals at most 5 a blow.
            Assert.InRange(blows, 2, 10);
        }

        [Fact]
        public void AnAttackHitsWhenTheD20PlusAttackReachesTheDefenseAndDealsLessThanTheAttack()
        {
            var enemy = Monster(1000, 1, 22);
            var screen = Fight(enemy);
            Globals.Player.Attack = 1;

            Call(screen, "PlayerAttack", Frame);
            Assert.Equal(enemy.MaxHP, enemy.HP);

            Globals.Player.Attack = 21;
            for (var i = 0; i < 50; i++)
            {
                var before = enemy.HP;
                Call(screen, "PlayerAttack", Frame);
                Assert.InRange(before - enemy.HP, 1, 20);
            }
        }

        [Fact]
        public void TheKillingBlowWinsTheExperienceAndGoldAndTheLevelTheTableAsks()
        {
            var enemy = Monster(1, 1, 0).GivesExperience(4).GivesGold(10);
            enemy.Drops = new Dictionary<IDroppable, int>();
            var screen = Fight(enemy);
            Globals.Player.Experience = 6;

            Call(screen, "PlayerAttack", Frame);

            Assert.Equal("Win", State(screen));
            Assert.InRange(Globals.Player.Experience, 6 + 3, 6 + 5);
            Assert.InRange(Globals.Player.Gold, 5, 9);
            Assert.Equal(2, Globals.Player.Level);
            Assert.True(Field<bool>(screen, "_leveledUp"));
        }

        [Fact]
        public void AnEnemyHitHurtsAndVibratesAndTheLastHitLosesTheFight()
        {
            var screen = Fight(Monster(10, 10, 0));
            Globals.Player.HP = 100;
            Globals.Player.Defense = 0;

            Call(screen, "EnemyAttack", Frame);
            var vibrator = (Vibrator)Application.Context.GetSystemService(Context.VibratorService);
            Assert.InRange(Globals.Player.HP, 100 - 12, 99);
            Assert.Equal(125, vibrator.LastEffect.Milliseconds);
            Assert.Equal("Idle", State(screen));

            Globals.Player.HP = 1;
            Call(screen, "EnemyAttack", Frame);
            Assert.Equal("Lose", State(screen));
        }

        [Fact]
        public void ASpellNeedsItsCostInMpAndThenSpendsIt()
        {
            var enemy = Monster(100, 1, 0);
            var screen = Fight(enemy);
            var fire = Globals.Player.Spells.IndexOf(Globals.Player.Spells.Single(x => x.Name == "Fire"));
            Globals.Player.MP = 4;

            Call(screen, "SelectSpell", fire);
            Assert.Equal(4, Globals.Player.MP);
            Assert.Equal(100, enemy.HP);

            Globals.Player.MP = 5;
            Call(screen, "SelectSpell", fire);
            Assert.Equal(0, Globals.Player.MP);
            Assert.InRange(enemy.HP, 100 - 14, 100 - 5);
            Assert.Equal("CastMagic", State(screen));
        }

        [Fact]
        public void AnItemIsUsedUpAndHealsNoFurtherThanTheMaximum()
        {
            var screen = Fight(Monster(100, 1, 0));
            Globals.Player.HP = 1;

            Call(screen, "SelectItem", 0);

            Assert.Equal(15, Globals.Player.HP);
            Assert.Equal(new[] { "Tonic" }, Globals.Player.Items.Select(x => x.Name));
            Assert.Equal("UseItem", State(screen));
        }

        [Fact]
        public void TheItemListPagesOnToItsLastPageAndNoFurther()
        {
            Globals.Player.Items.AddRange(Enumerable.Range(0, 7).Select(_ => Database.Item(ItemNames.Potion)));
            var screen = Fight(Monster(100, 1, 0));
            Call(screen, "OnItemClick", Field<GemButton>(screen, "_itemButton"));
            var next = Field<GemButton>(screen, "_nextPageButton");

            // Nine items fill the first page of seven and two rows of the second.
            next.OnClick(next);
            Assert.Equal(1, Field<int>(screen, "_currentPage"));
            next.OnClick(next);
            Assert.Equal(1, Field<int>(screen, "_currentPage"));
        }

        [Fact]
        public void RunningAwayWorksHalfTheTimeAheadInHpAndLessOftenBehind()
        {
            int Escapes(int playerHP)
            {
                var escapes = 0;
                for (var i = 0; i < 300; i++)
                {
                    var screen = Fight(Monster(10, 1, 0));
                    Globals.Player.HP = playerHP;
                    Call(screen, "TryToRun", Frame);
                    if (_screens.ActiveScreen.Name == ScreenNames.Gameplay)
                    {
                        escapes++;
                    }
                    else
                    {
                        Assert.Equal("Idle", State(screen));
                    }
                }
                return escapes;
            }

            Assert.InRange(Escapes(15), 153 - 40, 153 + 40);
            Assert.InRange(Escapes(10), 93 - 40, 93 + 40);
        }

        [Fact]
        public void AnEnemyDropsWhatItsOddsAllow()
        {
            var enemy = Monster(1, 1, 0);
            enemy.Drops = new Dictionary<IDroppable, int> { { Database.Item(ItemNames.HealingHerb), 100 } };
            var screen = Fight(enemy);

            Call(screen, "RewardPlayer");

            Assert.Equal("Healing Herb", Globals.Player.Items.Last().Name);
            Assert.Same(Globals.Player.Items.Last(), Field<Item>(screen, "_itemDropped"));
            Assert.True(Field<bool>(screen, "_chestDropped"));

            // The next fight has found nothing yet, so no chest sparkles on its victory.
            screen = Fight(Monster(1, 1, 0));
            Assert.False(Field<bool>(screen, "_chestDropped"));
        }
    }
}
