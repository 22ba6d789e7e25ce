using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using CPQAlpha.Engine;

#pragma warning disable 1591
#pragma warning disable 1587
#pragma warning disable 1584

namespace CPQAlpha
{
    /// <summary>
    /// Handle the camera with all the properties and method to show the projection of the game and the player
    /// </summary>
    public class Camera
    {

        public float Zoom { get; set; }

        // Camera rotation.
        public float Rotation { get; private set; }

        // Camera viewport.
        public Viewport Viewport { get; set; }
        // Camera origin.
        public Vector2 Origin { get; set; }

        private Vector2 m_position;

        /// <summary>
        /// Two dimensional vector of the camera position
        /// </summary>
        public Vector2 Position { get { return m_position; } set { m_position = value; } }

        private Player m_player;

        /// <summary>
        /// Camera constructor, init all the variables
        /// </summary>
        /// <remarks>
        /// This constructor take three params and init all the variables
        /// - The Viewport of the camera with the current map
        /// - The player that enable to center the map on the player
        /// - The zoom
        /// </remarks>
        /// <param name="viewport">The viewport of the current map</param>
        /// <param name="player">The player in the current map</param>
        /// <param name="zoom">A variable about the zoom</param>
        public Camera(Viewport viewport, Player player, float zoom)
        {
            this.Zoom = zoom;
            this.Rotation = 0.0f;
            // The player's X is scaled by viewport width over 1884, so on a 1884-wide viewport the
            // camera starts at the player's X; on 942 it starts at half of it. Y always starts at
            // the vertical centre.
            this.Position = new Vector2(player.Position.X * (viewport.Width / 1884f), viewport.Height / 2);
            this.Viewport = viewport;
            // Origin is the viewport centre in pixels; integer division drops the half pixel on
            // odd sizes.
            this.Origin = new Vector2(viewport.Width / 2, viewport.Height / 2);
            this.m_player = player;
        }

        private Matrix m_transform;

        /// <summary>
        /// The transform matrix for the current viewport. Then the camera can center the current map on the player with the right function for the middle of the map
        /// </summary>
        /// <remarks>
        /// This function center the map on the player using the GraphicsDevice information
        /// </remarks>
        /// <param name="graphics">The graphic device for the game</param>
        /// <returns>the transform matrix updated</returns>
        public Matrix GetTransform(GraphicsDevice graphics)
        {
            // Order matters: move the world so Position sits at the origin, rotate and zoom about
            // that point, then shift it to the screen centre. With Zoom 2 and an 800x600 viewport,
            // a point 10 pixels right of Position lands at 420,300.
            m_transform =
              Matrix.CreateTranslation(new Vector3(-Position.X, -Position.Y, 0)) *
                                        Matrix.CreateRotationZ(Rotation) *
                                        Matrix.CreateScale(new Vector3(Zoom, Zoom, 1)) *
                                        Matrix.CreateTranslation(new Vector3(graphics.Viewport.Width * 0.5f, graphics.Viewport.Height * 0.5f, 0));
            return m_transform;
        }
    }        
}
