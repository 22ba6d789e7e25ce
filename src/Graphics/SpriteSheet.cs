using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace CPQAlpha.Graphics
{
    /// <summary>
    /// One texture holding several sprites: sprite k is row k, its frames left to right. Only the
    /// current sprite is animated and drawn.
    /// </summary>
    public class SpriteSheet
    {
        private string textureName;
        private Texture2D texture;
        private Dictionary<int, Sprite> sprites;

        public SpriteSheet(string textureName, Dictionary<int, Sprite> sprites)
        {
            this.textureName = textureName;
            this.sprites = sprites;
        }

        public int CurrentSprite { get; set; }

        public void LoadContent(ContentManager content)
        {
            texture = content.Load<Texture2D>(textureName);
        }

        public void Update(GameTime gameTime)
        {
            sprites[CurrentSprite].Update(gameTime);
        }

        /// <summary>
        /// Draws the current frame with its top-left corner at position.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Vector2 position, float layerDepth)
        {
            Sprite sprite = sprites[CurrentSprite];
            Rectangle source = new Rectangle(sprite.CurrentFrame * sprite.Width, CurrentSprite * sprite.Height, sprite.Width, sprite.Height);
            spriteBatch.Draw(texture, position, source, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, layerDepth);
        }
    }
}
