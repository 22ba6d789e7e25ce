/*
 * Static cache of the four fonts, keyed by EFont. LoadContent must run exactly once before any
 * lookup. A second call throws from Dictionary.Add on the duplicate keys, and calling get,
 * MeasureString or DrawString before loading throws KeyNotFoundException.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace CPQAlpha.Graphics
{
    class FontManager
    {
        /// <summary>
        /// Static, so every caller shares the same loaded fonts.
        /// </summary>
        private static Dictionary<EFont, SpriteFont> fontList = new Dictionary<EFont,SpriteFont>();

        public static void LoadContent(ContentManager contentManager)
        {
            fontList.Add(EFont.MENU, contentManager.Load<SpriteFont>("Font/Menu"));
            fontList.Add(EFont.CREDIT_NAME, contentManager.Load<SpriteFont>("Font/CreditName"));
            fontList.Add(EFont.CREDIT_TITLE, contentManager.Load<SpriteFont>("Font/CreditTitle"));
            fontList.Add(EFont.INSTRUCTION, contentManager.Load<SpriteFont>("Font/Instruction"));
        }

        public static SpriteFont get(EFont font)
        { 
            return fontList[font];
        }

        public static Vector2 MeasureString(EFont font, String text)
        {
            return fontList[font].MeasureString(text);
        }


        public static void DrawString(SpriteBatch spriteBatch, EFont font, String text, Vector2 pos, Color color)
        {
            spriteBatch.DrawString(fontList[font], text, pos, color);
        }
    }
}
