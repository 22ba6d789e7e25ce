/*
 * Checks ColliderManager, Enemy and the moving platforms on small levels that GameFixture builds
 * from row strings; the expected positions assume 64-pixel tiles and a 64x128 player. Collide runs
 * one calculateCollide from a set position and velocity, and Frame runs a whole frame. The tests
 * assert exact positions and velocities, so changing Gravity, Airborne or the order of the checks
 * shows up here.
 */
using System;
using System.Collections.Generic;
using CPQAlpha.Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace CPQAlpha.Tests
{
    [Collection("Game")]
    public class ColliderTests
    {
        /// <summary>
        /// A room of 6x6 tiles: a ceiling, walls and a floor whose top is at y 320, so a player
        /// standing on it is at y 192.
        /// </summary>
        private const string Room = "222222/I0000K/I0000K/I0000K/I0000K/777777";

        private readonly GameFixture fixture;
        private readonly ColliderManager collider = new ColliderManager();

        public ColliderTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        private Player Collide(string rows, Vector2 position, float xVit, float yVit)
        {
            Player player = fixture.NewPlayer(position);
            player.setXVit(xVit);
            player.setYVit(yVit);
            Assert.Equal(1, collider.calculateCollide(player, fixture.NewLevel(player, rows)));
            return player;
        }

        /// <summary>
        /// One frame of play in the game's own order: collisions, the player, then the platforms.
        /// </summary>
        private void Frame(Player player, Level level, List<DynamicObject> objs)
        {
            // Its result is not checked. The platform check runs after it, so a rider that
            // calculateCollide gave Airborne, having no tile under it, is set back to yVit 0 on
            // the platform.
            collider.calculateCollide(player, level);
            Assert.Equal(1, collider.checkCollisionDynamic(player, objs));
            player.Update(new GameTime());
            objs.ForEach(o => o.move());
        }

        [Fact]
        public void BlockableTilesStopThePlayerOnEverySide()
        {
            // Falling by 50 gives dy = 51.01, which puts the 128-high box into the floor at 320,
            // so it stops at 320 - 128 = 192 with yVit 0.
            Player player = Collide(Room, new Vector2(64, 150), 0, 50);
            Assert.Equal(new Vector2(64, 192), player.Position);
            Assert.Equal(0f, player.getYVit());

            // 70 - 8 = 62 overlaps the left wall, whose right edge is 64.
            player = Collide(Room, new Vector2(70, 192), -8, 0);
            Assert.Equal(new Vector2(64, 192), player.Position);
            Assert.Equal(0f, player.getXVit());

            // 250 + 8 + 63 reaches the right wall at 320, so X = 320 - 64 = 256.
            player = Collide(Room, new Vector2(250, 192), 8, 0);
            Assert.Equal(new Vector2(256, 192), player.Position);
            Assert.Equal(0f, player.getXVit());

            // Rising by 25 (dy = -23.99) reaches the ceiling and ends at its bottom, 64, with yVit
            // set to Airborne.
            player = Collide(Room, new Vector2(64, 70), 0, -25);
            Assert.Equal(new Vector2(64, 64), player.Position);
            Assert.True(player.getYVit() < 0 && player.getYVit() > -1);
        }

        [Fact]
        public void AGroundedPlayerWithNoGroundUnderItFallsAgain()
        {
            // yVit 0 looks one pixel down, finds nothing and sets Airborne, so Player.Update then
            // moves the player down.
            Player player = Collide(Room, new Vector2(64, 100), 0, 0);
            Assert.NotEqual(0f, player.getYVit());
            player.Update(new GameTime());
            Assert.True(player.Position.Y > 100);
        }

        [Fact]
        public void APartlyBlockableTileHoldsFromAboveOnly()
        {
            string rows = "I00000K/I00000K/I00000K/IYZZZZK/I00000K/I00000K/7777777";
            // The bottom at 188 falls by 11.01; the search strip from 192 down 7.01 pixels meets
            // the row at 192, so Y = 192 - 128 = 64.
            Player player = Collide(rows, new Vector2(64, 60), 0, 10);
            Assert.Equal(new Vector2(64, 64), player.Position);
            Assert.Equal(0f, player.getYVit());

            // Rising from 200, only Blockable tiles are looked for, so nothing moves and yVit
            // stays -20.
            player = Collide(rows, new Vector2(64, 200), 0, -20);
            Assert.Equal(new Vector2(64, 200), player.Position);
            Assert.Equal(-20f, player.getYVit());
        }

        [Fact]
        public void ASawKillsTheLivingAndNotTheGhost()
        {
            string rows = "I0000K/I0000K/I0000K/I0000K/I0600K/777777";
            Player player = fixture.NewPlayer(new Vector2(100, 192));
            // The box at x 100..163, y 192..319 overlaps the saw's row, so the hit returns 0 and
            // sets Dead.
            Assert.Equal(0, collider.calculateCollide(player, fixture.NewLevel(player, rows)));
            Assert.Equal(1, player.Dead);
            // A fresh level with the same saw: Dead is 1, so the saw is skipped and 1 comes back.
            Assert.Equal(1, collider.calculateCollide(player, fixture.NewLevel(player, rows)));
        }

        [Fact]
        public void TheLeverOpensTheDoorThatThenLeadsToTheNextLevel()
        {
            // A door of 2x3 tiles at x 320..448, the lever at x 192.
            string rows = "I000000K/I000000K/I00004UK/I0000UUK/I0030UUK/77777777";
            Player player = fixture.NewPlayer(new Vector2(320, 192));
            Level level = fixture.NewLevel(player, rows);
            // Without Enter, and with the door still shut, standing in it gives 0.
            Assert.Equal(0, collider.checkInteraction(player, level));

            fixture.Hold(Keys.Enter);
            player.keyInputs();
            fixture.Hold();
            // Enter away from the lever is used up without pulling anything, so the door stays
            // shut.
            Assert.Equal(0, collider.checkInteraction(player, level));
            Assert.False(level.Tiles[5, 2].IsTriggered());

            player.Position = new Vector2(192, 192);
            player.keyInputs();
            fixture.Hold(Keys.Enter);
            player.keyInputs();
            fixture.Hold();
            Assert.Equal(0, collider.checkInteraction(player, level));
            // checkInteraction clears the interaction whether or not a lever was found.
            Assert.False(player.IsInteracting());
            Assert.True(level.Tiles[3, 4].IsTriggered());
            // Pulling the lever at [3, 4] triggers every triggerable, the door tile at [5, 2]
            // among them.
            Assert.True(level.Tiles[5, 2].IsTriggered());

            player.Position = new Vector2(320, 192);
            Assert.Equal(1, collider.checkInteraction(player, level));
        }

        [Fact]
        public void AGhostComesBackAliveAtATombstoneAndFinishesNoLevel()
        {
            string rows = "I000000K/I000000K/I00005WK/I0080WWK/I00V0WWK/77777777";
            Player player = fixture.NewPlayer(new Vector2(320, 192));
            player.Dead = 1;
            Level level = fixture.NewLevel(player, rows);
            // Dead is 1, so the goal check is skipped and nothing under x 320 gives a result.
            Assert.Equal(0, collider.checkInteraction(player, level));

            player.Position = new Vector2(192, 192);
            // Over the tombstone the ghost gets 2 and Dead is back to 0.
            Assert.Equal(2, collider.checkInteraction(player, level));
            Assert.Equal(0, player.Dead);
        }

        [Fact]
        public void ATriggeredPlatformCarriesThePlayerStandingOnItAndStopsOneWalkingIntoIt()
        {
            // The platform (320 wide) goes from x 64 to x 384 at y 256.
            string rows = "I00000000K/I00000000K/I00000000K/I00000000K/IA00000B0K/7777777777";
            List<DynamicObject> objs = new List<DynamicObject>();
            Player player = fixture.NewPlayer(new Vector2(128, 128));
            player.setYVit(0);
            Level level = fixture.NewLevel(player, rows, null, objs);
            level.GetTriggerables().ForEach(t => t.Trigger());
            for (int frame = 0; frame < 30; ++frame)
                Frame(player, level, objs);
            // Standing: its top is 128 above the platform's, and its X has moved as far as the
            // platform has from 64.
            Assert.Equal(objs[0].Position.Y - 128, player.Position.Y);
            Assert.Equal(128 + objs[0].Position.X - 64, player.Position.X, 3);
            Assert.True(objs[0].Position.X > 64);
            Assert.True(player.connectDynamic);

            // The walker's right edge is 2 pixels left of the platform. Stepping 8 would overlap
            // the platform's side, and the walker is stopped because its bottom at 320 is below
            // the platform's top at 256.
            Player walker = fixture.NewPlayer(new Vector2(objs[0].Position.X - 66, 192));
            walker.setXVit(8);
            collider.checkCollisionDynamic(walker, objs);
            Assert.Equal(0f, walker.getXVit());
        }

        [Fact]
        public void ARiderStaysOnAPlatformMovingUpAndDownThroughBothTurnsAndCanWalkOffItsSide()
        {
            // The platform goes from y 320 up to y 64 and back, 4 pixels a step; a rider is at most
            // two steps off its top, on the frame where it turns.
            string rows = "I000000K/IB00000K/I000000K/I000000K/I000000K/IA00000K/77777777";
            List<DynamicObject> objs = new List<DynamicObject>();
            Player player = fixture.NewPlayer(new Vector2(128, 192));
            player.setYVit(0);
            Level level = fixture.NewLevel(player, rows, null, objs);
            level.GetTriggerables().ForEach(t => t.Trigger());
            float highest = 320, lowest = 0;
            for (int frame = 0; frame < 240; ++frame)
            {
                Frame(player, level, objs);
                Assert.Equal(0f, player.getYVit());
                // 8 pixels is two steps of 4, the reach allowed at a turn.
                Assert.InRange(player.Position.Y + 128 - objs[0].Position.Y, -8, 8);
                highest = Math.Min(highest, objs[0].Position.Y);
                lowest = Math.Max(lowest, objs[0].Position.Y);
            }
            Assert.True(highest < 128 && lowest >= 320);

            for (int frame = 0; frame < 60; ++frame)
            {
                player.setXVit(8);
                Frame(player, level, objs);
            }
            // Walked off the platform onto the floor at 384 (Y = 384 - 128) and against the right
            // wall at 448 (X = 448 - 64).
            Assert.Equal(new Vector2(384, 256), player.Position);
        }

        [Fact]
        public void APlatformOnASlantedPathGoesStraightToItsEndAndGivesItsRiderTheSameStep()
        {
            // The end B is three tiles left of and above the start A, at 45 degrees.
            List<DynamicObject> objs = new List<DynamicObject>();
            Level level = fixture.NewLevel(fixture.NewPlayer(new Vector2(64, 64)), "I00000K/IB0000K/I00000K/I00000K/I000A0K/7777777", null, objs);
            level.GetTriggerables().ForEach(t => t.Trigger());
            for (int step = 0; step < 46; ++step)
            {
                Vector2 before = objs[0].Position, movement = objs[0].getMovement();
                objs[0].move();
                // Each move adds exactly getMovement, and X = Y keeps the platform on the
                // diagonal.
                Assert.Equal(before.X + movement.X, objs[0].Position.X, 3);
                Assert.Equal(before.Y + movement.Y, objs[0].Position.Y, 3);
                Assert.Equal(objs[0].Position.X, objs[0].Position.Y, 3);
            }
            // After 46 steps the platform is in tile (1, 1).
            Assert.Equal(1, (int)objs[0].Position.X / 64);
            Assert.Equal(1, (int)objs[0].Position.Y / 64);
        }

        [Fact]
        public void AnEnemyWalksBetweenItsMarkersAndKillsOnlyTheLiving()
        {
            List<Enemy> enemies = new List<Enemy>();
            Player player = fixture.NewPlayer(new Vector2(64, 192));
            fixture.NewLevel(player, "I000000K/I000000K/I000000K/I000000K/I0N00M0K/77777777", enemies);
            Enemy enemy = enemies[0];
            Assert.Equal(320, enemy.Bounds.X);
            int least = enemy.Bounds.X, most = enemy.Bounds.X;
            // At 2 pixels a step, the 192 pixels between 320 and 128 take 96 steps, so 200 steps
            // cover a trip out and back.
            for (int frame = 0; frame < 200; ++frame)
            {
                enemy.Move();
                least = Math.Min(least, enemy.Bounds.X);
                most = Math.Max(most, enemy.Bounds.X);
            }
            Assert.Equal(128, least);
            Assert.Equal(320, most);

            Assert.Equal(1, collider.checkCollisionEnemy(player, enemies));
            player.Position = new Vector2(enemy.Bounds.X, 192);
            // Standing on the enemy kills; the next call gives 1 because the ghost is not hit
            // again.
            Assert.Equal(0, collider.checkCollisionEnemy(player, enemies));
            Assert.Equal(1, player.Dead);
            Assert.Equal(1, collider.checkCollisionEnemy(player, enemies));
        }
    }
}
