/*
 * Tests play in-process through the shared fixture. Play enters level 0 from the main menu and
 * takes the private engine and player by reflection. The tests then move the player, jump to
 * levels with InitLevel, and check position, Dead, tiles and level number after frames. Positions
 * are written as tile counts times 64. Other tests load every level file directly, launch the real
 * game to test Escape, and step a Sprite with hand-made GameTime values.
 */
using System;
using CPQAlpha.Engine;
using CPQAlpha.Graphics;
using CPQAlpha.State;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace CPQAlpha.Tests
{
    [Collection("Game")]
    public class PlayTests
    {
        private readonly GameFixture fixture;
        private GameEngine engine;
        private Player player;

        public PlayTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Enter on Play in the main menu, then a few frames for the player to land.
        /// </summary>
        private void Play()
        {
            AState menu = MenuMainState.Get();
            GameStateManager.Get().SetState(menu);
            // Index 0 is Play. It is reset because the menu singleton keeps its last value.
            GameFixture.SetField(menu, "menuIndex", 0);
            fixture.Frame(Keys.Enter);
            Assert.IsType<GameState>(GameStateManager.Get().State);
            // The engine and player come from private fields; the tests then use their public
            // members.
            engine = GameFixture.Field<GameEngine>(GameStateManager.Get().State, "gameEngine");
            player = GameFixture.Field<Player>(engine, "player");
            Frames(5);
        }

        private void Frames(int count, params Keys[] keys)
        {
            for (int i = 0; i < count; ++i)
                fixture.Frame(keys);
        }

        /// <summary>
        /// Frames until done, as many as the animations' real time takes.
        /// </summary>
        private void FramesUntil(System.Func<bool> done, params Keys[] keys)
        {
            // The cap of 5000 frames turns a condition that never holds into a failed assertion
            // instead of an endless loop.
            for (int i = 0; i < 5000 && !done(); ++i)
                fixture.Frame(keys);
            Assert.True(done());
        }

        private Level CurrentLevel()
        {
            return GameFixture.Field<Level>(engine, "m_level");
        }

        [Fact]
        public void PlayStartsLevelZeroWhereThePlayerStandsWalksAndJumpsBackOntoTheFloor()
        {
            Play();
            Assert.Equal(0, engine.GetCurLvl());
            // The start is tile 2 on floor row 13: 2 * 64 = 128 and 13 * 64 = 832.
            Assert.Equal(new Vector2(128, 832), player.Position);

            Frames(10, Keys.Right);
            // Ten frames with Right held move X from 128 to 208, which is 8 pixels per frame.
            Assert.Equal(208, player.Position.X);

            // Space held for one frame starts the jump. Ten frames later the player is more than
            // 150 pixels above the floor, and fifty more bring it back to 832 with zero vertical
            // speed.
            fixture.Frame(Keys.Space);
            Frames(10);
            Assert.True(player.Position.Y < 832 - 150);
            Frames(50);
            Assert.Equal(832, player.Position.Y);
            Assert.Equal(0f, player.getYVit());
        }

        [Fact]
        public void EveryLevelFileLoadsAliveAndAsAGhost()
        {
            // Dead 0 is the living player and 1 the ghost. Each level file must give the player a
            // start other than zero in both cases.
            for (short dead = 0; dead < 2; ++dead)
            {
                for (int index = 0; index < GameEngine.NumberOfLevels; ++index)
                {
                    Player player = fixture.NewPlayer(Vector2.Zero);
                    player.Dead = dead;
                    using (System.IO.Stream stream = TitleContainer.OpenStream("Content/Levels/Level" + index + ".txt"))
                        new Level(fixture.Game.Services, stream, index, player, new System.Collections.Generic.List<Enemy>(), new System.Collections.Generic.List<DynamicObject>());
                    Assert.NotEqual(Vector2.Zero, player.Position);
                }
            }
        }

        [Fact]
        public void EscapeInALevelEndsTheGame()
        {
            Assert.Equal(0, MenuTests.RunGame("Return", "Escape"));
        }

        [Fact]
        public void AGoalLoadsTheNextLevelAtItsStartAndPastTheLastTheGameEnds()
        {
            Play();
            // X = 30 * 64 = 1920 puts the player on the goal. One frame then loads level 1 with
            // the player at its start.
            player.Position = new Vector2(30 * 64, 832);
            fixture.Frame();
            Assert.Equal(1, engine.GetCurLvl());
            Assert.Equal(new Vector2(128, 832), player.Position);

            // The last level is set up and Update is called directly. TakeExitRequest then reports
            // the exit request and clears it, so the shared game keeps running.
            engine.InitLevel(GameEngine.NumberOfLevels - 1);
            player.Position = new Vector2(30 * 64, 832);
            engine.Update(new GameTime());
            Assert.True(fixture.TakeExitRequest());
        }

        [Fact]
        public void SawsKillTheLivingWhoGoOnAsAGhostAndComeBackAliveAtTheGrave()
        {
            Play();
            engine.InitLevel(3);
            player.Position = new Vector2(8 * 64, 832);
            // The saw kills at once. The player stays where it died, and tile (19, 13) turns into
            // a Tombstone.
            fixture.Frame();
            Assert.Equal(1, player.Dead);
            Assert.Equal(new Vector2(8 * 64, 832), player.Position);
            Assert.Equal(TileType.Tombstone, CurrentLevel().Tiles[19, 13].Type);

            // The death animation holds the player still, then the ghost walks over the saws.
            FramesUntil(() => player.Position.X > 15 * 64, Keys.Right);
            Assert.Equal(1, player.Dead);
            fixture.Frame(Keys.Space);
            Frames(2);
            Assert.Equal(832, player.Position.Y);

            // Walking right until alive again clears the grave tile to Passable and leaves the
            // level at 3.
            FramesUntil(() => player.Dead == 0, Keys.Right);
            Assert.Equal(TileType.Passable, CurrentLevel().Tiles[19, 13].Type);
            Assert.Equal(3, engine.GetCurLvl());
        }

        [Fact]
        public void TheEnemyOfTheLastLevelWalksBetweenItsMarkersAndKillsTheLiving()
        {
            Play();
            engine.InitLevel(4);
            // The first enemy starts at tile 9, X = 576. After ten frames it is at 596, so it
            // moves 2 pixels per frame.
            Enemy enemy = GameFixture.Field<System.Collections.Generic.List<Enemy>>(engine, "m_enemies")[0];
            Assert.Equal(9 * 64, enemy.Bounds.X);
            Frames(10);
            Assert.Equal(9 * 64 + 20, enemy.Bounds.X);

            Frames(100, Keys.Right);
            Assert.Equal(1, player.Dead);
        }

        [Fact]
        public void ACyclingSpriteOfOneLoopFinishesOnlyAfterAWholePass()
        {
            // Three frames: 0, 1, 2, 1 and back to 0 is one pass.
            Sprite sprite = new Sprite(1, 3, 64, 64, false, true, 1);
            // Each update passes a total time 100 ms later than the last, with zero elapsed time.
            // The sprite is unfinished before every one of the five updates and finished after the
            // fifth.
            for (int update = 1; update <= 5; ++update)
            {
                Assert.False(sprite.animationFinished());
                sprite.Update(new GameTime(TimeSpan.FromMilliseconds(100 * update), TimeSpan.Zero));
            }
            Assert.True(sprite.animationFinished());
        }
    }
}
