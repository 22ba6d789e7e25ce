using Microsoft.Xna.Framework;

namespace CPQAlpha.State
{
    /// <summary>
    /// Holds the current screen and the game; the game sends each frame to the current screen.
    /// </summary>
    class GameStateManager
    {
        private static GameStateManager instance = null;

        public static GameStateManager Get()
        {
            if (instance == null)
            {
                instance = new GameStateManager();
            }
            return instance;
        }

        public Game Game { get; set; }

        public IState State { get; private set; }

        /// <summary>
        /// The old screen is exited before the new one is entered.
        /// </summary>
        public void SetState(IState state)
        {
            if (State != null)
            {
                State.OnExit();
            }
            State = state;
            State.OnEnter();
        }
    }
}
