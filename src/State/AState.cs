using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
using CPQAlpha.Options;

namespace CPQAlpha.State
{
    /// <summary>
    /// Base of every screen: its images, the screen to go back to and the input states of the
    /// previous frame, which the handlers compare with to find presses.
    /// </summary>
    abstract class AState : IState
    {
        protected ContentManager content;
        protected SpriteBatch spriteBatch;
        protected Dictionary<string, Texture2D> images = new Dictionary<string, Texture2D>();
        protected bool isContentLoaded = false;
        protected IState previousIState;

        protected MouseState previousMouseState;
        protected KeyboardState previousKeyboardState;
        protected GamePadState previousGamePadState;

        public AState(ContentManager content, SpriteBatch spriteBatch)
        {
            this.content = content;
            this.spriteBatch = spriteBatch;
        }

        public void SetPreviousState(IState previous)
        {
            previousIState = previous;
        }

        public virtual void LoadContent()
        {
            isContentLoaded = true;
        }

        public virtual void UnloadContent()
        {
            images.Clear();
            isContentLoaded = false;
        }

        public virtual void OnEnter()
        {
            LoadContent();
            ResetInputs();
        }

        /// <summary>
        /// Takes the inputs as they are now, so that a press or release made on another screen
        /// does not count as new here.
        /// </summary>
        protected void ResetInputs()
        {
            previousMouseState = Mouse.GetState();
            previousKeyboardState = Keyboard.GetState();
            previousGamePadState = GamePad.GetState(PlayerIndex.One);
        }

        public virtual void OnExit()
        {
        }

        public virtual void OnUpdate(GameTime gameTime)
        {
        }

        /// <summary>
        /// Draws the background laid out on 1920x1080; the caller has begun the batch.
        /// </summary>
        public virtual void OnDraw(GameTime gameTime)
        {
            if (images.ContainsKey("background"))
                spriteBatch.Draw(images["background"], new Rectangle(0, 0, Resolution.VirtualWidth, Resolution.VirtualHeight), Color.White);
        }

        public virtual void OnProcessMouseInputs()
        {
        }

        public virtual void OnProcessKeyboardInputs()
        {
        }

        public virtual void OnProcessGamePadInputs()
        {
        }
    }
}
