using CPQAlpha.Sound;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;

namespace CPQAlpha.Engine
{
    /// <summary>
    /// The player's box (where the player is drawn) against the level's tiles, the moving
    /// platforms and the enemies. The collisions stop or carry the player by changing its
    /// velocities before Player.Update applies them; they return 1 while play goes on and 0 when
    /// the hit killed the player.
    /// </summary>
    public class ColliderManager
    {
        /// <summary>
        /// What Player.gravite adds to a non-zero yVit each frame before moving by it.
        /// </summary>
        private const float Gravity = 1.01f;

        /// <summary>
        /// Player's own start value: small but not zero, so the player counts as airborne and
        /// gravity resumes.
        /// </summary>
        private const float Airborne = -0.01f;

        /// <summary>
        /// Blockable tiles stop the player on every side, PartlyBlockable ones only from above; a
        /// living player touching a saw dies.
        /// </summary>
        public int calculateCollide(Player player, Level level)
        {
            Vector2 pos = player.Position;
            int w = player.getWidth(), h = player.getHeight();
            if (player.Dead == 0 && FindTile(level, pos.X, pos.Y, w, h, t => t.Type == TileType.Spike) != null)
                return Kill(player);

            float xVit = player.getXVit();
            Point? wall = FindTile(level, pos.X + xVit, pos.Y, w, h, t => t.Type == TileType.Blockable);
            if (xVit != 0 && wall != null)
            {
                Rectangle bounds = level.GetTileBounds(wall.Value.X, wall.Value.Y);
                pos.X = xVit > 0 ? bounds.Left - w : bounds.Right;
                player.setXVit(0);
            }

            float yVit = player.getYVit(), x = pos.X + player.getXVit();
            float dy = NextFall(yVit);
            Point? tile = dy > 0 ? FindGround(level, x, pos.Y, w, h, dy) : FindTile(level, x, pos.Y + dy, w, h, t => t.Type == TileType.Blockable);
            if (yVit == 0)
            {
                if (tile == null)
                    player.setYVit(Airborne);
            }
            else if (tile != null)
            {
                Rectangle bounds = level.GetTileBounds(tile.Value.X, tile.Value.Y);
                if (dy > 0)
                {
                    pos.Y = bounds.Top - h;
                    player.setYVit(0);
                }
                else
                {
                    // A ceiling ends the jump.
                    pos.Y = bounds.Bottom;
                    player.setYVit(Airborne);
                }
            }
            player.Position = pos;
            return 1;
        }

        /// <summary>
        /// Enter on a lever pulls it and triggers the level's triggerables: doors open and moving
        /// platforms start. Returns 1 when a living player reaches a goal or an opened door, 2
        /// when a ghost reaches a tombstone and comes back alive, else 0.
        /// </summary>
        public int checkInteraction(Player player, Level level)
        {
            Vector2 pos = player.Position;
            int w = player.getWidth(), h = player.getHeight();
            if (player.IsInteracting())
            {
                player.StopInteracting();
                Point? lever = FindTile(level, pos.X, pos.Y, w, h, t => t.Type == TileType.Trigger && !t.IsTriggered());
                if (lever != null)
                {
                    level.Tiles[lever.Value.X, lever.Value.Y].Trigger();
                    SoundManager.Play(ESFX.LEVER, 1f, false);
                    level.GetTriggerables().ForEach(t => t.Trigger());
                    if (level.GetTriggerables().Exists(t => t.Type == TileType.TriggerableGoal && t.Anim != null))
                        SoundManager.Play(ESFX.DOOR_OPEN, 1f, false);
                }
            }

            if (player.Dead == 0)
            {
                if (FindTile(level, pos.X, pos.Y, w, h, t => t.Type == TileType.Goal || (t.Type == TileType.TriggerableGoal && t.IsTriggered())) != null)
                {
                    SoundManager.Play(ESFX.NEXT_LEVEL, 1f, false);
                    return 1;
                }
            }
            else if (FindTile(level, pos.X, pos.Y, w, h, t => t.Type == TileType.Tombstone) != null)
            {
                player.Dead = 0;
                SoundManager.Play(ESFX.ALIVE, 1f, false);
                return 2;
            }
            return 0;
        }

        /// <summary>
        /// The player lands on a moving platform and is carried by it while standing on it, and
        /// can't walk through its sides.
        /// </summary>
        public int checkCollisionDynamic(Player player, List<DynamicObject> objs)
        {
            int w = player.getWidth(), h = player.getHeight();
            foreach (DynamicObject obj in objs)
            {
                // DynamicObject takes the player's vertical centre.
                Vector2 centre = player.Position + new Vector2(0, h / 2);
                // Where the platform turns round, move steps the other way than the rider was
                // carried, so a rider is looked for up to two steps above or below its top.
                float reach = player.connectDynamic ? 2 * Math.Abs(obj.getMovement().Y) : 0;
                float dy = NextFall(player.getYVit()) + reach;
                if (dy > 0 && centre.Y + h / 2 <= obj.Position.Y + 1 + reach && obj.collideX(centre, w) && obj.collideY(centre + new Vector2(0, dy), h))
                {
                    player.Position = new Vector2(player.Position.X, obj.Position.Y - h) + obj.getMovement();
                    player.setYVit(0);
                    player.connectDynamic = true;
                }
                else if (obj.collideX(centre + new Vector2(player.getXVit(), 0), w) && obj.collideY(centre, h))
                {
                    player.setXVit(0);
                }
            }
            return 1;
        }

        /// <summary>
        /// An enemy kills a living player on contact.
        /// </summary>
        public int checkCollisionEnemy(Player player, List<Enemy> enemies)
        {
            Rectangle box = new Rectangle((int)player.Position.X, (int)player.Position.Y, player.getWidth(), player.getHeight());
            if (player.Dead == 0 && enemies.Exists(e => e.Bounds.Intersects(box)))
                return Kill(player);
            return 1;
        }

        /// <summary>
        /// How far down Player.gravite moves the player next frame; a grounded player (yVit 0)
        /// is looked at one pixel down, to check that the ground is still there.
        /// </summary>
        private float NextFall(float yVit)
        {
            return yVit == 0 ? 1 : yVit + Gravity;
        }

        private int Kill(Player player)
        {
            player.Dead = 1;
            SoundManager.Play(ESFX.PLAYER_DEAD_1, 1f, false);
            return 0;
        }

        /// <summary>
        /// The tile that a box falling by dy lands on: a Blockable one that it would overlap, or a
        /// PartlyBlockable one whose top it crosses from above.
        /// </summary>
        private Point? FindGround(Level level, float x, float y, int w, int h, float dy)
        {
            float bottom = y + h, below = (float)Math.Ceiling(bottom / Tile.Height) * Tile.Height;
            return FindTile(level, x, y + dy, w, h, t => t.Type == TileType.Blockable)
                ?? FindTile(level, x, below, w, bottom + dy - below, t => t.Type == TileType.PartlyBlockable);
        }

        /// <summary>
        /// The grid position of the first tile, top row first, under the box that matches.
        /// </summary>
        private Point? FindTile(Level level, float x, float y, float w, float h, Func<Tile, bool> match)
        {
            for (int ty = (int)Math.Floor(y / Tile.Height); ty <= (int)Math.Floor((y + h - 1) / Tile.Height); ++ty)
            {
                for (int tx = (int)Math.Floor(x / Tile.Width); tx <= (int)Math.Floor((x + w - 1) / Tile.Width); ++tx)
                {
                    if (tx >= 0 && ty >= 0 && tx < level.Width && ty < level.Height && match(level.Tiles[tx, ty]))
                        return new Point(tx, ty);
                }
            }
            return null;
        }
    }
}
