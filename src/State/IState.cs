/*
 * Declares the calls each game screen answers: loading and unloading its assets, entering and
 * leaving, a per-frame update and draw, and separate handlers for mouse, keyboard and gamepad
 * input.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CPQAlpha.State
{
    public interface IState
    {
        void LoadContent();
        void UnloadContent();
        void OnEnter();
        void OnExit();
        void OnUpdate(GameTime gameTime);
        void OnDraw(GameTime gameTime);
        void OnProcessMouseInputs();
        void OnProcessKeyboardInputs();
        void OnProcessGamePadInputs();

    }
}
