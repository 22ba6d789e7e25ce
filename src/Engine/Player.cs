/*
 * Moves and animates the controllable character. keyInputs turns keyboard and gamepad state into
 * horizontal speed, jumps and an interaction flag. Update then picks an animation state in
 * animationManager, maps it to a sprite-sheet index in animationState, advances the sheet, applies
 * gravity and finally adds the horizontal speed to the position. The player counts as grounded
 * only while yVit is exactly 0, which comes from setYVit or the death freeze, so landing depends
 * on a caller setting it to 0. The Dead value, set from outside, switches between the alive and
 * dead animation sets and starts a one-time death animation that blocks movement input.
 */
using CPQAlpha.Graphics;
using CPQAlpha.Sound;
using CPQAlpha.State;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;

namespace CPQAlpha.Engine
{
    public class Player
    {
        /// <summary>
        /// Latch for the jump button. It is cleared when a jump starts and set again by keyInputs
        /// only once Space and A are both up.
        /// </summary>
        private Boolean jumpButtonRelease = true;
        

        /// <summary>
        /// animationState writes literal indices 0 to 11 that follow this order, so reordering the
        /// members would make those literals select other sprites.
        /// </summary>
        private enum AnimStateEnum
        {
            ALIVE_WALK_RIGHT, ALIVE_WALK_LEFT, ALIVE_JUMP_RIGHT, ALIVE_JUMP_LEFT, ALIVE_FALL_RIGHT,
            ALIVE_FALL_LEFT, ALIVE_DEATH_RIGHT, ALIVE_DEATH_LEFT, DEAD_WALK_RIGHT, DEAD_WALK_LEFT, DEAD_FALL_RIGHT, DEAD_FALL_LEFT
        }

        private SpriteSheet spriteSheet;

        // animations
        private Sprite Alive_Walk_Right;
        private Sprite Alive_Walk_Left;
        private Sprite Alive_Jump_Right;
        private Sprite Alive_Jump_Left;
        private Sprite Alive_Fall_Right;
        private Sprite Alive_Fall_Left;
        private Sprite Alive_Death_Right;
        private Sprite Alive_Death_Left;
        private Sprite Dead_Walk_Right;
        private Sprite Dead_Walk_Left;
        private Sprite Dead_Fall_Right;
        private Sprite Dead_Fall_Left;

        /// <summary>
        /// Both default to ALIVE_WALK_RIGHT, so that state does not trigger a sheet change in
        /// animationState until some other state has been applied first.
        /// </summary>
        private AnimStateEnum currentAnimState;
        private AnimStateEnum previousAnimState;

        /// <summary>
        /// These hold the integer value of Keys.Left or Keys.Right for the last direction pressed.
        /// Both stay 0 until an arrow is first pressed, and the idle branch treats 0 as facing
        /// right.
        /// </summary>
        private int currentKeyPress;
        private int lastCurrentKeyPress;
        private Sprite currentSprite;

        /// <summary>
        /// Set by Enter or the gamepad Y button and stays true until StopInteracting clears it.
        /// </summary>
        private Boolean isInteracting;

        private Vector2 pos;
        private float speed;
        private float xVit;
        /// <summary>
        /// The small negative start makes the first frame airborne. gravite adds 1.01, giving 1.0,
        /// so the player begins falling.
        /// </summary>
        private float yVit = -0.01f;
        private float yAcc = 1;
        private Boolean isGrounded;
        /// <summary>
        /// The animation code treats 1 as dead and 0 as alive.
        /// </summary>
        private short dead;
        /// <summary>
        /// deadAnim is true while the death animation plays and blocks movement input. deadAnimDone
        /// stops the animation from replaying until dead returns to 0.
        /// </summary>
        private Boolean deadAnim;
        private Boolean deadAnimDone;
        private bool isLeft;
        /// <summary>
        /// Set when a jump starts and cleared on the next grounded frame. While it is set and yVit
        /// is negative, the jump pose is shown instead of the fall pose.
        /// </summary>
        private Boolean tryJumping;

        private Boolean isWalking;

        /// <summary>
        /// Cleared by gravite on every airborne frame; no code in this class sets it to true.
        /// </summary>
        public Boolean connectDynamic;

        public Player()
        {
            // Horizontal speed in pixels per Update, so pos.X changes by 8 on each frame a
            // direction is held.
            speed = 8;
        }

        public void LoadContent(ContentManager content)
        {
            // The arguments are rows, columns, frame width and height, then stop, isCycling, loop
            // and milliseconds per frame. Here that is six 64x128 frames, cycling forever (loop
            // -1) at 51 ms, about 20 frames a second.
            Alive_Walk_Right = new Sprite(1, 6, 64, 128, false, true, -1, 51);
            Alive_Walk_Left = new Sprite(1, 6, 64, 128, false, true, -1, 51);
            // Single-frame poses start stopped, so Sprite.Update never changes their frame.
            Alive_Jump_Right = new Sprite(1, 1, 64, 128, true);
            Alive_Jump_Left = new Sprite(1, 1, 64, 128, true);
            Alive_Fall_Right = new Sprite(1, 1, 64, 128, true);
            Alive_Fall_Left = new Sprite(1, 1, 64, 128, true);

            // This is 22 frames at 33 ms each, and animationManager waits for frame 21, the last
            // index, to end the death sequence. The left version uses the default of 100 ms per
            // frame.
            Alive_Death_Right = new Sprite(1, 22, 64, 128, false, true, -1, 33);
            Alive_Death_Left = new Sprite(1, 22, 64, 128, false, true);

            Dead_Walk_Right = new Sprite(1, 6, 64, 128);
            Dead_Walk_Left = new Sprite(1, 6, 64, 128);
            Dead_Fall_Right = new Sprite(1, 1, 64, 128, true);
            Dead_Fall_Left = new Sprite(1, 1, 64, 128, true);

            // The keys are the enum values cast to int, matching the literal indices that
            // animationState assigns.
            Dictionary<int, Sprite> sprites = new Dictionary<int, Sprite>();

            sprites.Add((int) AnimStateEnum.ALIVE_WALK_RIGHT, Alive_Walk_Right);
            sprites.Add((int) AnimStateEnum.ALIVE_WALK_LEFT, Alive_Walk_Left);
            sprites.Add((int) AnimStateEnum.ALIVE_JUMP_RIGHT, Alive_Jump_Right);
            sprites.Add((int) AnimStateEnum.ALIVE_JUMP_LEFT, Alive_Jump_Left);
            sprites.Add((int) AnimStateEnum.ALIVE_FALL_RIGHT, Alive_Fall_Right);
            sprites.Add((int) AnimStateEnum.ALIVE_FALL_LEFT, Alive_Fall_Left);
            sprites.Add((int) AnimStateEnum.ALIVE_DEATH_RIGHT, Alive_Death_Right);
            sprites.Add((int) AnimStateEnum.ALIVE_DEATH_LEFT, Alive_Death_Left);
            sprites.Add((int) AnimStateEnum.DEAD_WALK_RIGHT, Dead_Walk_Right);
            sprites.Add((int) AnimStateEnum.DEAD_WALK_LEFT, Dead_Walk_Left);
            sprites.Add((int) AnimStateEnum.DEAD_FALL_RIGHT, Dead_Fall_Right);
            sprites.Add((int) AnimStateEnum.DEAD_FALL_LEFT, Dead_Fall_Left);

            // Gives getWidth and getHeight a sprite to read before the first Update.
            currentSprite = Alive_Fall_Right;
            spriteSheet = new SpriteSheet("SpriteDead", sprites);
            spriteSheet.LoadContent(content);
        }

        /// <summary>
        /// The animation is chosen before gravite runs, so it reflects isGrounded and yVit from the
        /// previous frame plus any setYVit call made since.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            animationManager();
            animationState();
            spriteSheet.Update(gameTime);

            // Vertical movement is applied before horizontal, and both use velocities set earlier
            // by keyInputs or by the setters.
            gravite();
            pos.X += xVit;
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            spriteSheet.Draw(spriteBatch, pos, 0);
        }

        /// <summary>
        /// A yVit of exactly 0 counts as standing, and the jump flag is cleared. Otherwise 1.01 is
        /// added to yVit and the player moves by it. A jump at -25 rises for 24 frames (-25 + 24 ×
        /// 1.01 = -0.76) and starts falling on the 25th frame (+0.25).
        /// </summary>
        public void gravite()
        {
            if (yVit == 0)
            {
                isGrounded = true;
                tryJumping = false;
            }
            else
                isGrounded = false;
            if (!isGrounded)
            {
                yVit += yAcc+0.01f;
                pos.Y += yVit;
                    connectDynamic = false;
            }
        }

        /// <summary>
        /// Decides currentAnimState from dead, isGrounded, yVit, tryJumping, isWalking and facing.
        /// animationState then turns that state into a sheet index.
        /// </summary>
        public void animationManager()
        {
            // manage Death sprite
            if (dead == 1 && !deadAnimDone)
            {
                // This branch runs every frame until the death sprite reaches its last frame. It
                // returns early so no walk or fall state replaces the death state.
                deadAnim = true;
                Sprite deathSprite;
                if (isLeft)
                {
                    deathSprite = Alive_Death_Left;
                    currentAnimState = AnimStateEnum.ALIVE_DEATH_LEFT;
                }
                else
                {
                    deathSprite = Alive_Death_Right;
                    currentAnimState = AnimStateEnum.ALIVE_DEATH_RIGHT;
                }

                // Velocities are zeroed on every frame of the death animation. Setting yVit to 0
                // also makes the next gravite treat the player as grounded.
                xVit = 0;
                yVit = 0;
                isWalking = false;


                // Frame 21 is the last of the 22 frames. Once it is reached, the dead walk and
                // fall states take over from the following frame.
                if (deathSprite.CurrentFrame == 21)
                {
                    deadAnim = false;
                    deadAnimDone = true;
                }
                return;
            }
            if (dead == 0)
            {
                // While alive, both death sprites are rewound so that a later death starts at
                // frame 0.
                Alive_Death_Right.CurrentFrame = 0;
                Alive_Death_Left.CurrentFrame = 0;
                deadAnimDone = false;
            }
            // Default sprite : Falling & Right
            if (!isGrounded)
            {
                // Rising with the jump flag set shows the jump pose. Falling, or rising without a
                // jump, shows the fall pose for the current life state.
                if (yVit < 0 && tryJumping)
                {
                    if (isLeft)
                        currentAnimState = AnimStateEnum.ALIVE_JUMP_LEFT;
                    else
                        currentAnimState = AnimStateEnum.ALIVE_JUMP_RIGHT;
                }
                else
                {
                    if (isLeft)
                    {
                        if (dead == 1)
                            currentAnimState = AnimStateEnum.DEAD_FALL_LEFT;
                        else
                            currentAnimState = AnimStateEnum.ALIVE_FALL_LEFT;
                    }
                    else
                    {
                        if (dead == 1)
                            currentAnimState = AnimStateEnum.DEAD_FALL_RIGHT;
                        else
                            currentAnimState = AnimStateEnum.ALIVE_FALL_RIGHT;
                    }
                }
            }
            else
            {
                if (isWalking)
                {
                    // Moving releases all four walk sprites that the idle branch below stops.
                    Alive_Walk_Left.stop = false;
                    Alive_Walk_Right.stop = false;
                    Dead_Walk_Left.stop = false;
                    Dead_Walk_Right.stop = false;
                    // If isWalking is set but xVit is 0, the previous state is kept.
                    if (xVit != 0)
                    {
                        if (xVit > 0)
                        {
                            if (dead == 1)
                                currentAnimState = AnimStateEnum.DEAD_WALK_RIGHT;
                            else
                                currentAnimState = AnimStateEnum.ALIVE_WALK_RIGHT;
                        }
                        else
                        {
                            if (dead == 1)
                                currentAnimState = AnimStateEnum.DEAD_WALK_LEFT;
                            else
                                currentAnimState = AnimStateEnum.ALIVE_WALK_LEFT;
                        }
                    }
                }
                else
                {
                    // keyInputs stores the arrow last pressed in currentKeyPress; when idle the
                    // player faces that direction.
                    if (lastCurrentKeyPress == (int)Keys.Left)
                    {
                        // When idle, the walk sprite for the facing direction is stopped.
                        // currentSprite is set directly here as well as through animationState.
                        if (dead == 1)
                        {
                            currentAnimState = AnimStateEnum.DEAD_WALK_LEFT;
                            currentSprite = Dead_Walk_Left;
                            Dead_Walk_Left.stop = true;
                        }
                        else
                        {
                            currentAnimState = AnimStateEnum.ALIVE_WALK_LEFT;
                            currentSprite = Alive_Walk_Left;
                            Alive_Walk_Left.stop = true;
                            // The alive idle pose is held at walk frame 3 on every frame; the dead
                            // idle pose stops on whatever frame it had.
                            Alive_Walk_Left.CurrentFrame = 3;
                        }
                    }
                    else
                    {
                        if (dead == 1)
                        {
                            currentAnimState = AnimStateEnum.DEAD_WALK_RIGHT;
                            currentSprite = Dead_Walk_Right;
                            Dead_Walk_Right.stop = true;
                        }
                        else
                        {
                            currentAnimState = AnimStateEnum.ALIVE_WALK_RIGHT;
                            currentSprite = Alive_Walk_Right;
                            Alive_Walk_Right.CurrentFrame = 3;
                            Alive_Walk_Right.stop = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A state is applied only when it differs from previousAnimState, so the sheet index and
        /// currentSprite are written once per change rather than every frame.
        /// </summary>
        public void animationState()
        {
            switch (currentAnimState)
            {
                case AnimStateEnum.ALIVE_WALK_RIGHT:
                    if (previousAnimState != AnimStateEnum.ALIVE_WALK_RIGHT)
                    {
                        previousAnimState = AnimStateEnum.ALIVE_WALK_RIGHT;
                        spriteSheet.CurrentSprite = 0;
                        currentSprite = Alive_Walk_Right;
                    }
                    break;
                case AnimStateEnum.ALIVE_WALK_LEFT:
                    if (previousAnimState != AnimStateEnum.ALIVE_WALK_LEFT)
                    {
                        previousAnimState = AnimStateEnum.ALIVE_WALK_LEFT;
                        spriteSheet.CurrentSprite = 1;
                        currentSprite = Alive_Walk_Left;
                    }
                    break;
                case AnimStateEnum.ALIVE_JUMP_RIGHT:
                    if (previousAnimState != AnimStateEnum.ALIVE_JUMP_RIGHT)
                    {
                        previousAnimState = AnimStateEnum.ALIVE_JUMP_RIGHT;
                        spriteSheet.CurrentSprite = 2;
                        currentSprite = Alive_Jump_Right;
                    }
                    break;
                case AnimStateEnum.ALIVE_JUMP_LEFT:
                    if (previousAnimState != AnimStateEnum.ALIVE_JUMP_LEFT)
                    {
                        previousAnimState = AnimStateEnum.ALIVE_JUMP_LEFT;
                        spriteSheet.CurrentSprite = 3;
                        currentSprite = Alive_Jump_Left;
                    }
                    break;
                case AnimStateEnum.ALIVE_FALL_RIGHT:
                    if (previousAnimState != AnimStateEnum.ALIVE_FALL_RIGHT)
                    {
                        previousAnimState = AnimStateEnum.ALIVE_FALL_RIGHT;
                        spriteSheet.CurrentSprite = 4;
                        // ALIVE_FALL_RIGHT stores Alive_Jump_Left as currentSprite. Every sprite
                        // is 64x128, so getWidth and getHeight are unaffected.
                        currentSprite = Alive_Jump_Left;
                    }
                    break;
                case AnimStateEnum.ALIVE_FALL_LEFT:
                    if (previousAnimState != AnimStateEnum.ALIVE_FALL_LEFT)
                    {
                        previousAnimState = AnimStateEnum.ALIVE_FALL_LEFT;
                        spriteSheet.CurrentSprite = 5;
                        currentSprite = Alive_Fall_Left;
                    }
                    break;
                case AnimStateEnum.ALIVE_DEATH_RIGHT:
                    if (previousAnimState != AnimStateEnum.ALIVE_DEATH_RIGHT)
                    {
                        previousAnimState = AnimStateEnum.ALIVE_DEATH_RIGHT;
                        spriteSheet.CurrentSprite = 6;
                        currentSprite = Alive_Death_Right;
                    }
                    break;
                case AnimStateEnum.ALIVE_DEATH_LEFT:
                    if (previousAnimState != AnimStateEnum.ALIVE_DEATH_LEFT)
                    {
                        previousAnimState = AnimStateEnum.ALIVE_DEATH_LEFT;
                        spriteSheet.CurrentSprite = 7;
                        currentSprite = Alive_Death_Left;
                    }
                    break;
                case AnimStateEnum.DEAD_WALK_RIGHT:
                    if (previousAnimState != AnimStateEnum.DEAD_WALK_RIGHT)
                    {
                        previousAnimState = AnimStateEnum.DEAD_WALK_RIGHT;
                        spriteSheet.CurrentSprite = 8;
                        currentSprite = Dead_Walk_Right;
                    }
                    break;
                case AnimStateEnum.DEAD_WALK_LEFT:
                    if (previousAnimState != AnimStateEnum.DEAD_WALK_LEFT)
                    {
                        previousAnimState = AnimStateEnum.DEAD_WALK_LEFT;
                        spriteSheet.CurrentSprite = 9;
                        currentSprite = Dead_Walk_Left;
                    }
                    break;
                case AnimStateEnum.DEAD_FALL_RIGHT:
                    if (previousAnimState != AnimStateEnum.DEAD_FALL_RIGHT)
                    {
                        previousAnimState = AnimStateEnum.DEAD_FALL_RIGHT;
                        spriteSheet.CurrentSprite = 10;
                        currentSprite = Dead_Fall_Right;
                    }
                    break;
                case AnimStateEnum.DEAD_FALL_LEFT:
                    if (previousAnimState != AnimStateEnum.DEAD_FALL_LEFT)
                    {
                        previousAnimState = AnimStateEnum.DEAD_FALL_LEFT;
                        spriteSheet.CurrentSprite = 11;
                        currentSprite = Dead_Fall_Left;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Reads input once per call, and Escape requests exit in any state. Left and right are
        /// tested in that order, so holding both leaves xVit at +speed and the player facing right.
        /// </summary>
        public void keyInputs()
        {
            GamePadState gamePadState = GamePad.GetState(PlayerIndex.One);
            KeyboardState keyState = Keyboard.GetState();
			SlimDX.DirectInput.JoystickState joystickState = Game1.Controller.GetState();

            if (keyState.IsKeyDown(Keys.Escape))
                GameStateManager.Get().Game.Exit();

            // A jump needs Space and the gamepad's A to be released first, so holding either does
            // not jump again.
            if (!jumpButtonRelease)
            {
                if (keyState.IsKeyUp(Keys.Space) && gamePadState.IsButtonUp(Buttons.A))
                {
                    jumpButtonRelease = true;
                }
            }

            // During the death animation no jump, direction or interaction input is read, and xVit
            // stays at the 0 that animationManager set.
            if (!deadAnim)
            {
                isWalking = false;

                // The keyboard and the gamepad are read whether or not a joystick is attached.
                {
                    if (keyState.IsKeyDown(Keys.Space) || gamePadState.IsButtonDown(Buttons.A))
                    {
                        // A jump needs ground contact, a released button and dead not equal to 1.
                        if (isGrounded && jumpButtonRelease && dead != 1)
                        {
                            tryJumping = true;
                            jumpButtonRelease = false;
                            yVit = -25;
                            SoundManager.Play(ESFX.JUMP, 1f, false);
                        }
                    }
                    // Reset before the direction checks, so releasing the arrows stops horizontal
                    // motion on the same frame.
                    xVit = 0;
                    if (keyState.IsKeyDown(Keys.Left) || gamePadState.IsButtonDown(Buttons.DPadLeft))
                    {
                        isLeft = true;
                        isWalking = true;
                        currentKeyPress = (int)Keys.Left;
                        xVit = speed * -1;
                    }
                    if (keyState.IsKeyDown(Keys.Right) || gamePadState.IsButtonDown(Buttons.DPadRight))
                    {
                        isLeft = false;
                        isWalking = true;
                        currentKeyPress = (int)Keys.Right;
                        xVit = speed;
                    }
                    if (keyState.IsKeyDown(Keys.Enter) || gamePadState.IsButtonDown(Buttons.Y))
                    {
                        isInteracting = true;
                    }
                    // currentKeyPress is never cleared, so this keeps the last direction pressed
                    // after the arrows are released.
                    lastCurrentKeyPress = currentKeyPress;
                }
            }
        }

        public Boolean IsInteracting()
        {
            return isInteracting;
        }

        /// <summary>
        /// Clears the flag set by Enter or Y; until this is called, IsInteracting keeps returning
        /// true.
        /// </summary>
        public void StopInteracting()
        {
            isInteracting = false;
        }

        /// <summary>
        /// All sprites created in LoadContent are 64x128, so this returns 64 and getHeight returns
        /// 128.
        /// </summary>
        public int getWidth()
        {
            return currentSprite.Width;
        }

        public int getHeight()
        {
            return currentSprite.Height;
        }

        public Vector2 Position
        {
            get { return pos; }
            set { pos = value; }
        }

        /// <summary>
        /// GameEngine.Draw tests this for 0 to choose the background, while the animation code here
        /// tests for 1.
        /// </summary>
        public short Dead
        {
            get { return dead; }
            set { dead = value; }
        }

        public void setXVit(float newVit)
        {
            xVit = newVit;
        }
        /// <summary>
        /// Passing 0 makes gravite treat the player as grounded on the next Update.
        /// </summary>
        public void setYVit(float newVit)
        {
            yVit = newVit;
        }
        public float getXVit()
        {
            return xVit;
        }
        public float getYVit()
        {
            return yVit;
        }
        /// <summary>
        /// True from the start of a jump until the next grounded frame.
        /// </summary>
        public Boolean getTryJumping()
        {
            return tryJumping;
        }

    }
}
