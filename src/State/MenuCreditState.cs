/*
 * Shows the credits screen, a single shared instance reached through Get. LoadContent fills the
 * image collection once; OnDraw draws the sponsors image and then the credit lines, pairing each
 * entry of listName with the heading flag at the same index in title, and ends with a centred
 * instruction line. The input handlers send the game back to previousIState, which the caller sets
 * with SetPreviousState before switching here, as the main menu does. Nothing changes from frame
 * to frame, so all the behaviour lives in drawing and input.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using CPQAlpha.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using CPQAlpha.Sound;
using CPQAlpha.Options;

namespace CPQAlpha.State
{
    class MenuCreditState : AState
    {
        protected static AState instance = null;

        public MenuCreditState(ContentManager content, SpriteBatch spriteBatch)
            : base(content, spriteBatch)
        {
            instance = this;
        }

        /// <summary>
        /// Creates the screen lazily on the first call; after that the same object comes back
        /// whatever arguments are passed, so content and spriteBatch only count the first time.
        /// </summary>
        public static AState Get(ContentManager content = null, SpriteBatch spriteBatch = null, IState previous = null)
        {
            if (instance == null)
            {
                instance = new MenuCreditState(content, spriteBatch);
            }
            return instance;
        }


        public override void LoadContent()
        {
            
            if (!isContentLoaded)
            {
                // Clears the collection first so that the two Add calls start from empty;
                // base.LoadContent runs whether or not this block does.
                images.Clear();
                images.Add("background", content.Load<Texture2D>("Menu/CreditBackground"));
                images.Add("sponsors", content.Load<Texture2D>("Menu/Sponsors"));
            }
            base.LoadContent();
        }

        #region NAME LIST
        /// <summary>
        /// Runs parallel to listName: entry i is true when listName[i] is a heading. Both hold 14
        /// entries, and OnDraw indexes this array by listName's index, so the two must keep the
        /// same length and order.
        /// </summary>
        static bool[] title = {
            true,
                       false,
                       false,
                       
                       
            true,
                       false,
                       false,
                       false,
                       false,
                       false,
                       
                       
            true,
                       false,
                       false,
                       
                       
            true,
                       false,
                       
            
            
        };

        /// <summary>
        /// Each heading is followed by its names, and a single-space string gives a blank line
        /// between groups. That blank is still measured with the name font, so it moves the next
        /// line down by one name-line height.
        /// </summary>
        static string[] listName = {

            "Game Designer",
                       "Remy (Pebbles) Archambeau",
                       " ",
                       

            "Programmer",
                       "Kai Ward (ByteCraft)",
                       "Lina Vo",
                       "Marc Leduc",
                       "Hugo Brault",
                       " ",


            "2D Artist",
                       "Remy (Pebbles) Archambeau",
                       " ",


            "Sound Designer",
                       "Remy (Pebbles) Archambeau",
            
        };
        #endregion


        /// <summary>
        /// Left empty and does not call the base update.
        /// </summary>
        public override void OnUpdate(GameTime gameTime)
        {
        }

        public override void OnDraw(GameTime gameTime)
        {
            base.OnDraw(gameTime);

            // Bounds of a texture starts at (0,0), so the sponsors image is drawn at the top-left
            // at its own size.
            spriteBatch.Draw(images["sponsors"], images["sponsors"].Bounds, null, Color.White);

            

            string value;
            Vector2 size = Vector2.Zero;
            // The first line starts 270 units down; X is recomputed for every line.
            Vector2 pos = new Vector2(0, 270);


            for (int i = 0; i < listName.Length; ++i)
            {
                value = listName[i];
                
                // Each line is measured with the font it is drawn in, headings with the title font.
                size = FontManager.MeasureString(title[i] ? EFont.CREDIT_TITLE : EFont.CREDIT_NAME, value);
                pos.X = Resolution.VirtualWidth / 2 - size.X / 2;

                if (title[i])
                {
                    FontManager.DrawString(spriteBatch, EFont.CREDIT_TITLE, value, pos, Color.White);
                }
                else
                {
                    FontManager.DrawString(spriteBatch, EFont.CREDIT_NAME, value, pos, Color.White);

                }

               

                // Advances by the measured height, so headings and names each take their own
                // font's line height.
                pos.Y += size.Y;

            }

            string instruction = "Press Escape to go back";
            instruction = "Press B or Back to go back";
            // Centres the instruction on both axes around y = 1047: with a height of 30 it is
            // drawn from y = 1032.
            size = FontManager.MeasureString(EFont.INSTRUCTION, instruction);
            pos = new Vector2(Resolution.VirtualWidth / 2 - size.X / 2, 1047 - size.Y / 2);
            FontManager.DrawString(spriteBatch, EFont.INSTRUCTION, instruction, pos, Color.White);

        }

        /// <summary>
        /// Any change in the left button, whether a press or a release, returns to the previous
        /// screen. The right button is only checked when the left one has not changed.
        /// </summary>
        public override void OnProcessMouseInputs()
        {
            MouseState state = Mouse.GetState();

            if (state.LeftButton != previousMouseState.LeftButton)
            { 
                GameStateManager.Get().SetState(previousIState);
            }
            else if (Mouse.GetState().RightButton != previousMouseState.RightButton)
            {
                GameStateManager.Get().SetState(previousIState);
            }

            // The mouse state is read again here and stored for the next frame's comparison.
            previousMouseState = Mouse.GetState();
        }
        public override void OnProcessKeyboardInputs()
        {
            base.OnProcessKeyboardInputs();
            KeyboardState state = Keyboard.GetState();

            // Reacts only on the frame Escape goes down, and plays the back sound at half volume
            // before leaving.
            if (state.IsKeyDown(Keys.Escape) && !previousKeyboardState.IsKeyDown(Keys.Escape))
            {
                SoundManager.Play(ESFX.MENU_BACK, 0.5f, false);
                GameStateManager.Get().SetState(previousIState);
            }

            // Stored even after a state switch, so a held key does not fire again on the next
            // call.
            previousKeyboardState = state;
        }
        public override void OnProcessGamePadInputs()
        {
            GamePadState state = GamePad.GetState(PlayerIndex.One);

            // Both B and Back react only on the frame they go down. This path plays no sound.
            if (state.IsButtonDown(Buttons.B) && !previousGamePadState.IsButtonDown(Buttons.B))
            {

                GameStateManager.Get().SetState(previousIState);
            }
            else if (state.IsButtonDown(Buttons.Back) && !previousGamePadState.IsButtonDown(Buttons.Back))
            {
                GameStateManager.Get().SetState(previousIState);
            }

            previousGamePadState = GamePad.GetState(PlayerIndex.One);
        }

    }


}
