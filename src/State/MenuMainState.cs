using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CPQAlpha.Graphics;
using CPQAlpha.Sound;

namespace CPQAlpha.State
{
    /// <summary>
    /// Runs the main menu as a single shared instance built on AMenuState. InitButtons builds three
    /// labelled buttons; when enterHit is set, OnUpdate turns menuIndex into an EMenuChoice and
    /// OnCommand acts on it. The isInSubMenu flag ties these together: choosing Credits sets it,
    /// OnExit then skips the base exit, and the next OnEnter clears it and resets input instead of
    /// rebuilding the buttons.
    /// </summary>
    class MenuMainState : AMenuState
    {
        protected static AState instance = null;

        public MenuMainState(ContentManager content, SpriteBatch spriteBatch)
            : base(content, spriteBatch)
        {
            // Selection starts on the first entry, PLAY (index 0).
            menuIndex = (int)EMenuChoice.PLAY;

            instance = this;
        }

        public static AState Get(ContentManager content = null, SpriteBatch spriteBatch = null, IState previous = null)
        {
            if (instance == null)
            {
                instance = new MenuMainState(content, spriteBatch);
            }
            return instance;
        }


        public override void LoadContent()
        {
            if (!isContentLoaded)
            {
                images.Clear();
                images.Add("background", content.Load<Texture2D>("Menu/UIscreen"));
                images.Add("selector", content.Load<Texture2D>("Menu/Selector"));
            }
            base.LoadContent();
        }

        protected override void InitButtons()
        {

            // The label order must match EMenuChoice, because OnCommand casts menuIndex straight
            // to that enum.
            string[] labels = { "Play", "Credits", "Quit" };

            menuButtons.Clear();

            for (int i = 0; i < labels.Length; ++i)
            {
                menuButtons.Add(new MenuButtons(content, spriteBatch));
                // Stacks the buttons 30 apart at x 1320: y is 790, 820 and 850. Needs the
                // "selector" image, so LoadContent must run before this.
                menuButtons[i].Init(labels[i], FontManager.get(EFont.MENU), null, images["selector"], new Vector2(1320, 790 + i * 30));
            }

            base.InitButtons();
        }

        public override void OnEnter()
        {
            // A fresh entry runs the base entry step and builds the buttons. Otherwise, as when
            // coming back from credits, it keeps the existing buttons, clears the sub-menu flag
            // and only resets input.
            if (!isInSubMenu && !isActivated)
            {
                base.OnEnter();
                InitButtons();
                
            }
            else
            {
                isInSubMenu = false;
                ResetInputs();
            }

        }


        public override void OnExit()
        {
            // While the credits sub-menu is open, the base exit step is skipped; this matches the
            // else branch of OnEnter.
            if (!isInSubMenu)
            {
                base.OnExit();
            }
        }

        public override void OnUpdate(GameTime gameTime)
        {
            base.OnUpdate(gameTime);
            if (enterHit)
            {
                OnCommand((EMenuChoice)menuIndex);
                // Cleared after dispatch, so one confirm runs one command.
                enterHit = false;
            }
            
        }

        public override void OnDraw(GameTime gameTime)
        {
            base.OnDraw(gameTime);
            
        }

        #region ONCOMMAND
        /// <summary>
        /// Values 0 to 2 line up with the button labels "Play", "Credits" and "Quit".
        /// </summary>
        protected enum EMenuChoice
        {
            PLAY,
            CREDITS,
            QUIT

        }

        protected void OnCommand(EMenuChoice index)
        {
            switch (index)
            {
                case EMenuChoice.PLAY:
                    GameState.Get().SetPreviousState(this);
					GameStateManager.Get().SetState(GameState.Get());

                    // Starts both music loops, with the death music silent, because crossFadeMusic
                    // only changes the volumes of loops that are already playing.
                    SoundManager.PlayLoop(ESFX_LOOP.MUSIC_ALIVE, 1.0f);
                    SoundManager.PlayLoop(ESFX_LOOP.MUSIC_DEATH, 0.0f);
                    break;
                    

                case EMenuChoice.CREDITS:
                    // Set before the state switch so that this screen's OnExit and its later
                    // OnEnter both see it.
                    isInSubMenu = true;
                    MenuCreditState.Get().SetPreviousState(this);
                    GameStateManager.Get().SetState(MenuCreditState.Get());
                    
                    break;

                case EMenuChoice.QUIT:
                    // Releases this screen's content before asking the game to exit.
                    UnloadContent();
                    GameStateManager.Get().Game.Exit();
                    break;
            }
        }
        #endregion
    }
}
