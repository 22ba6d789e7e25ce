/*
 * Gives the menus a scale from the 1920x1080 layout to the current viewport, through one lazily
 * created instance.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CPQAlpha.State;

namespace CPQAlpha.Options
{
    /// <summary>
    /// Screens are laid out on 1920x1080 and scaled to the window.
    /// </summary>
    public class Resolution
    {
        public const int VirtualWidth = 1920;
        public const int VirtualHeight = 1080;

        private static Resolution instance = null;

        public static Resolution Get()
        {
            if (instance == null)
            {
                instance = new Resolution();
            }
            return instance;
        }

        public Matrix getScaleMatrix()
        {
            // Needs GameStateManager's Game to be set first.
            Viewport viewport = GameStateManager.Get().Game.GraphicsDevice.Viewport;
            // A 1280x720 viewport gives 0.667 on both axes; a viewport of another shape stretches
            // the layout unevenly.
            return Matrix.CreateScale((float)viewport.Width / VirtualWidth, (float)viewport.Height / VirtualHeight, 1f);
        }

        public RasterizerState getRasterizer()
        {
            return RasterizerState.CullNone;
        }
    }
}
