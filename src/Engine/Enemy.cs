using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CPQAlpha.Engine
{
    /// <summary>
    /// Walks back and forth between its start and end markers.
    /// </summary>
    public class Enemy
    {
        private Texture2D texture;
        private Vector2 start;
        private Vector2 end;
        private Vector2 pos;
        private float speed = 2;

        public Enemy(Texture2D texture, Vector2 position)
        {
            this.texture = texture;
            this.start = position;
            this.end = position;
            this.pos = position;
        }

        public Rectangle Bounds
        {
            get { return new Rectangle((int)pos.X, (int)pos.Y, texture.Width, texture.Height); }
        }

        /// <summary>
        /// Setting start also moves the enemy there at once.
        /// </summary>
        public void SetStart(Vector2 start)
        {
            this.start = start;
            this.pos = start;
        }

        public void SetEnd(Vector2 end)
        {
            this.end = end;
        }

        /// <summary>
        /// Steps toward the end; on reaching it, the ends swap and the enemy turns back.
        /// </summary>
        public void Move()
        {
            Vector2 toEnd = end - pos;
            if (toEnd.Length() <= speed)
            {
                pos = end;
                end = start;
                start = pos;
            }
            else
            {
                pos += Vector2.Normalize(toEnd) * speed;
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture, pos, Color.White);
        }
    }
}
