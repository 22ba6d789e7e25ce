/*
 * A Sprite that has its own texture and fixed position and draws its current frame from a single
 * horizontal strip. LoadContent must run before Draw so a texture is set. Update clamps the frame
 * to the last index, for example 5 for a 1x6 strip, because a non-cycling Sprite keeps counting.
 * These Update and Draw methods hide Sprite's versions rather than overriding them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace CPQAlpha.Graphics
{
    public class Animation : Sprite
    {
        private Vector2 pos;

        private Texture2D texture;
        private string textureName;

        public Animation(int x, int y, string texture, int row, int column, int width, int height, Boolean stop = false, Boolean isCycling = true, int loop = -1, int frameRate = 100) :
            base(row, column, width, height, stop, isCycling, loop, frameRate)
        {
            this.pos = new Vector2(x, y);
            this.textureName = texture;
        }

        public void LoadContent(ContentManager content)
        {
            texture = content.Load<Texture2D>(textureName);
        }

        public void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            if (currentFrame >= (row * column))
                currentFrame = (row * column) -1;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // The source x is currentFrame times width and y is always 0, so only the first row is
            // read.
            Rectangle sourceRectangle = new Rectangle(currentFrame * width, 0, width, height);
            spriteBatch.Draw(texture, pos, sourceRectangle, Color.White);
        }

        public Vector2 Position
        {
            get { return pos; }
        }
    }
}
