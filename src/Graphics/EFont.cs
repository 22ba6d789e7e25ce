/*
 * Names the fonts drawn with; NBR_FONT, placed last, equals the count of the four before it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace CPQAlpha.Graphics
{
    public enum EFont
    {
        MENU = 0,
        CREDIT_NAME,
        CREDIT_TITLE,
        INSTRUCTION,
        NBR_FONT
    }
}
