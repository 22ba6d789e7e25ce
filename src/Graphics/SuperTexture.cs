using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CPQAlpha.Graphics
{
    /// <summary>
    /// A background layer of two textures side by side; it scrolls with the camera times its
    /// factor, so a smaller factor seems farther away.
    /// </summary>
    public class SuperTexture
    {
        private Texture2D first;
        private Texture2D second;
        private Vector2 position;
        private float factor;

        public SuperTexture(Texture2D first, Texture2D second, Vector2 position, float factor)
        {
            this.first = first;
            this.second = second;
            this.position = position;
            this.factor = factor;
        }

        public void Draw(SpriteBatch spriteBatch, float cameraX)
        {
            Vector2 pos = new Vector2(position.X - cameraX * factor, position.Y);
            spriteBatch.Draw(first, pos, Color.White);
            spriteBatch.Draw(second, pos + new Vector2(first.Width, 0), Color.White);
        }
    }
}
