using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CPQAlpha
{
    /// <summary>
    /// The viewport of the background layers and the area they cover.
    /// </summary>
    public class ParallaxCamera
    {
        public ParallaxCamera(Viewport viewport)
        {
            Viewport = viewport;
        }

        public Viewport Viewport { get; private set; }

        public Rectangle Limits { get; set; }
    }
}
