using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CPQAlpha.State
{
    /// <summary>
    /// One menu line: its text, an optional background and the selector shown left of the text
    /// while the line is selected.
    /// </summary>
    class MenuButtons
    {
        private SpriteBatch spriteBatch;
        private string text;
        private SpriteFont font;
        private Texture2D background;
        private Texture2D selector;
        private Vector2 position;

        public MenuButtons(ContentManager content, SpriteBatch spriteBatch)
        {
            this.spriteBatch = spriteBatch;
        }

        public void Init(string text, SpriteFont font, Texture2D background, Texture2D selector, Vector2 position)
        {
            this.text = text;
            this.font = font;
            this.background = background;
            this.selector = selector;
            this.position = position;
        }

        public void Draw(bool selected)
        {
            if (background != null)
                spriteBatch.Draw(background, position, Color.White);
            if (selected)
            {
                // The selector stands left of the text, centred on the line.
                float lineHeight = font.MeasureString(text).Y;
                spriteBatch.Draw(selector, position + new Vector2(-selector.Width - 10, (lineHeight - selector.Height) / 2), Color.White);
            }
            spriteBatch.DrawString(font, text, position, Color.White);
        }
    }
}
