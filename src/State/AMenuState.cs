/*
 * Turns edge-detected keyboard and gamepad presses into menu moves and an Enter flag, with a sound
 * for each, and draws every button with the one at menuIndex marked. Entering the screen loads its
 * content and takes the current inputs as the previous ones, so only presses made afterwards
 * count.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
using CPQAlpha.Sound;

namespace CPQAlpha.State
{
    /// <summary>
    /// A screen of stacked buttons: Up/Down (or the D-pad) move menuIndex, Enter (or A) sets
    /// enterHit for the derived screen to act on.
    /// </summary>
    abstract class AMenuState : AState
    {
        protected int menuIndex = 0;
        protected List<MenuButtons> menuButtons = new List<MenuButtons>();
        /// <summary>
        /// Set to true by OnMenuInput and never set back to false in this class.
        /// </summary>
        protected bool enterHit = false;
        protected bool isInSubMenu = false;
        /// <summary>
        /// True from OnEnter until OnExit.
        /// </summary>
        protected bool isActivated = false;

        public AMenuState(ContentManager content, SpriteBatch spriteBatch)
            : base(content, spriteBatch)
        {
        }

        /// <summary>
        /// Derived screens fill menuButtons, then call this.
        /// </summary>
        protected virtual void InitButtons()
        {
        }

        public override void OnEnter()
        {
            base.OnEnter();
            isActivated = true;
        }

        public override void OnExit()
        {
            base.OnExit();
            isActivated = false;
        }

        public override void OnDraw(GameTime gameTime)
        {
            base.OnDraw(gameTime);
            for (int i = 0; i < menuButtons.Count; ++i)
            {
                menuButtons[i].Draw(i == menuIndex);
            }
        }

        public override void OnProcessKeyboardInputs()
        {
            KeyboardState state = Keyboard.GetState();
            // A key counts only on the frame it goes down, so holding Up moves the selection once.
            OnMenuInput(state.IsKeyDown(Keys.Up) && !previousKeyboardState.IsKeyDown(Keys.Up),
                        state.IsKeyDown(Keys.Down) && !previousKeyboardState.IsKeyDown(Keys.Down),
                        state.IsKeyDown(Keys.Enter) && !previousKeyboardState.IsKeyDown(Keys.Enter));
            // Saved after the comparison, to be next frame's previous state.
            previousKeyboardState = state;
        }

        public override void OnProcessGamePadInputs()
        {
            GamePadState state = GamePad.GetState(PlayerIndex.One);
            OnMenuInput(state.IsButtonDown(Buttons.DPadUp) && !previousGamePadState.IsButtonDown(Buttons.DPadUp),
                        state.IsButtonDown(Buttons.DPadDown) && !previousGamePadState.IsButtonDown(Buttons.DPadDown),
                        state.IsButtonDown(Buttons.A) && !previousGamePadState.IsButtonDown(Buttons.A));
            previousGamePadState = state;
        }

        /// <summary>
        /// The selection wraps around at both ends.
        /// </summary>
        private void OnMenuInput(bool up, bool down, bool enter)
        {
            if (up || down)
            {
                // Up adds Count - 1, the same as subtracting one modulo Count: with four buttons,
                // Up from 0 gives (0 + 3) % 4 = 3 and Down from 3 gives 4 % 4 = 0. Down wins if
                // both are pressed. The modulo needs at least one button.
                menuIndex = (menuIndex + (down ? 1 : menuButtons.Count - 1)) % menuButtons.Count;
                SoundManager.Play(ESFX.MENU_MOVE, 0.5f, false);
            }
            if (enter)
            {
                enterHit = true;
                SoundManager.Play(ESFX.MENU_ENTER, 0.5f, false);
            }
        }
    }
}
