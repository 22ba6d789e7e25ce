/*
 * Builds the 1280x720 window, then in LoadContent hands the game to GameStateManager and creates
 * the screens before entering the main menu. Each Update runs the current screen's mouse, keyboard
 * and gamepad handlers and then its OnUpdate. Each Draw clears to black and either lets the play
 * screen draw itself or wraps the menu's drawing in a batch scaled from 1920x1080.
 */
using CPQAlpha.Graphics;
using CPQAlpha.Options;
using CPQAlpha.Sound;
using CPQAlpha.State;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CPQAlpha
{
    /// <summary>
    /// Opens the window, loads the fonts and sounds, makes the screens and starts on the main
    /// menu; each frame goes to the current screen.
    /// </summary>
    public class Game1 : Game
    {
        public static SlimDX.DirectInput.Joystick Controller = new SlimDX.DirectInput.Joystick();

        private GraphicsDeviceManager graphics;
        private SpriteBatch spriteBatch;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            // Menus laid out on 1920x1080 are drawn at 1280/1920 = 720/1080 = 2/3 of their size.
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            graphics.GraphicsProfile = GraphicsProfile.HiDef;
            Content.RootDirectory = "Content";
            Window.Title = "CPQAlpha";
            IsMouseVisible = true;
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            FontManager.LoadContent(Content);
            SoundManager.LoadContent();

            // Must come before any screen is entered, because GameState.OnEnter and
            // Resolution.getScaleMatrix both read this Game.
            GameStateManager.Get().Game = this;
            MenuCreditState.Get(Content, spriteBatch);
            // Made here with the real content and batch; a later Get with no arguments returns
            // this instance instead of building one with nulls.
            GameState.Get(Content, spriteBatch);
            GameStateManager.Get().SetState(MenuMainState.Get(Content, spriteBatch));
        }

        protected override void Update(GameTime gameTime)
        {
            IState state = GameStateManager.Get().State;
            // Inputs are handled before OnUpdate, so the same frame's update sees what the
            // handlers recorded.
            state.OnProcessMouseInputs();
            state.OnProcessKeyboardInputs();
            state.OnProcessGamePadInputs();
            state.OnUpdate(gameTime);
            base.Update(gameTime);
        }

        /// <summary>
        /// The play screen begins its own batches; the menus draw into one scaled to the window.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            IState state = GameStateManager.Get().State;
            if (state is GameState)
            {
                state.OnDraw(gameTime);
            }
            else
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, Resolution.Get().getRasterizer(), null, Resolution.Get().getScaleMatrix());
                state.OnDraw(gameTime);
                spriteBatch.End();
            }
            base.Draw(gameTime);
        }
    }
}
