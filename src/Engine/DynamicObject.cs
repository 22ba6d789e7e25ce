/*
 * Moves a textured object back and forth between two points at a fixed speed while its linked tile
 * reports triggered, and tests box overlap against another body. The constructor sets both start
 * and current position, setStart moves the object and setEnd sets its target. move advances the
 * position on each call and reverses the path at the end cell. getMovement computes the same step
 * without applying it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
namespace CPQAlpha.Engine
{
    public class DynamicObject
    {

        protected Texture2D texture;
        public Texture2D Texture { get; set; }
        private Vector2 start;
        private Vector2 end;
        public Vector2 Position { get { return pos; } set { pos = value; } }
        protected Vector2 pos;
        private int w;
        private int h;
        protected Tile tile;
        public int getWidth() { return w; }
        public int  getHeight() { return h; }
        /// <summary>
        /// Distance per move call; the X and Y steps are its cosine and sine parts, so together
        /// they have this length.
        /// </summary>
        private float speed = 4;

        public DynamicObject(Texture2D texture, Vector2 pos, Tile tile)
        {
            this.texture = texture;
            this.start = pos;
            this.pos = pos;
            this.w = texture.Width;
            this.h = texture.Height;
            this.tile = tile;
        }

        public void move()
        {
            if(tile.IsTriggered())
            {
                // Arrival is judged by tile cell rather than exact position, because a step rarely
                // lands on end exactly. On arrival the path reverses: the old start becomes the
                // target and the current position becomes the new start.
                if((int)pos.X / Tile.Width == (int) end.X / Tile.Width && (int) pos.Y / Tile.Height == (int) end.Y / Tile.Height)
                {
                    end = start;
                    start = pos;
                }
                // The cosine of an atan is never negative, so the branch supplies the direction.
                // Example: start (0,0) and end (128,64) give slope 0.5, an X step of 4·0.894≈3.58
                // and a Y step of 4·0.447≈1.79.
                if (end.X > start.X)
                {
                    pos.X += speed * ((float)Math.Cos(Math.Atan((end.Y - start.Y) / (end.X - start.X))));
                }
                else if (end.X < start.X)
                {
                    pos.X += -speed * ((float)Math.Cos(Math.Atan((end.Y - start.Y) / (end.X - start.X))));
                }
                if (end.Y > start.Y)
                {
                    // Y uses the sine of the same angle, its sign taken from the branch as for X.
                    // With a flat path it is 0, so Y does not change.
                    pos.Y += speed * ((float)Math.Abs(Math.Sin(Math.Atan((end.Y - start.Y) / (end.X - start.X)))));
                }
                else if (end.Y < start.Y)
                {
                    // On a vertical path the float slope is infinite and atan gives ±π/2, so Y
                    // moves the full speed.
                    pos.Y += -speed * ((float)Math.Abs(Math.Sin(Math.Atan((end.Y - start.Y) / (end.X - start.X)))));
                }
            }
        }

        /// <summary>
        /// Strict overlap of this texture box with a box from player.X to player.X+width across,
        /// and height/2 (integer division) above and below player.Y. Touching edges do not count.
        /// </summary>
        public bool collide(Vector2 player, int width, int height)
        {
            if (pos.X < player.X + width &&
                pos.Y < player.Y + height / 2 &&
                pos.X + w > player.X &&
                pos.Y + h > player.Y - height / 2)
            {
                return true;
            }
            return false;
        }
        public bool collideX(Vector2 player, int width)
        {
            if (pos.X < player.X + width &&
                pos.X + w > player.X)
            {
                return true;
            }
            return false;
        }
        public bool collideY(Vector2 player, int height)
        {
            if (pos.Y < player.Y + height / 2 &&
                pos.Y + h > player.Y - height / 2)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Gives the same step as move but neither applies it nor reverses at the end. It is zero
        /// while the tile is untriggered.
        /// </summary>
        public Vector2 getMovement()
        {
            Vector2 vector = new Vector2();
            if (tile.IsTriggered())
            { 
                if (end.X > start.X)
                {
                    vector.X = speed * ((float)Math.Cos(Math.Atan((end.Y - start.Y) / (end.X - start.X))));
                }
                else if (end.X < start.X)
                {
                    vector.X =  -speed * ((float)Math.Cos(Math.Atan((end.Y - start.Y) / (end.X - start.X))));
                }
                if (end.Y > start.Y)
                {
                    vector.Y = speed * ((float)Math.Abs(Math.Sin(Math.Atan((end.Y - start.Y) / (end.X - start.X)))));
                }
                else if (end.Y < start.Y)
                {
                    vector.Y = -speed * ((float)Math.Abs(Math.Sin(Math.Atan((end.Y - start.Y) / (end.X - start.X)))));
                }
            }
            return vector;
        }

        public void draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(this.texture, pos, Color.White);
        }

        /// <summary>
        /// Also moves the object to the new start.
        /// </summary>
        public void setStart(Vector2 start)
        {
            this.start = start;
            this.pos = start;
        }

        public void setEnd(Vector2 end)
        {
            this.end = end;
        }
    }
}
