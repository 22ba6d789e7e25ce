using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using CPQAlpha.Engine;

namespace CPQAlpha.State
{
    /// <summary>
    /// The play screen: entering it starts a GameEngine on level 0, which reads the player's
    /// inputs, updates and draws the level each frame.
    /// </summary>
    class GameState : AState
    {
        protected static AState instance = null;

        private GameEngine gameEngine;

        public GameState(ContentManager content, SpriteBatch spriteBatch)
            : base(content, spriteBatch)
        {
            instance = this;
        }

        /// <summary>
        /// The first call must supply content and spriteBatch; later arguments are ignored.
        /// </summary>
        public static AState Get(ContentManager content = null, SpriteBatch spriteBatch = null, IState previous = null)
        {
            if (instance == null)
            {
                instance = new GameState(content, spriteBatch);
            }
            return instance;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            Game game = GameStateManager.Get().Game;
            gameEngine = new GameEngine(content, game.Services, game.GraphicsDevice);
        }

        public override void OnUpdate(GameTime gameTime)
        {
            gameEngine.Update(gameTime);
        }

        /// <summary>
        /// The engine begins and ends its own batches.
        /// </summary>
        public override void OnDraw(GameTime gameTime)
        {
            gameEngine.Draw(gameTime, spriteBatch);
        }

        public override void OnProcessKeyboardInputs()
        {
            gameEngine.ProcessInputs();
        }
    }
}
