/*
 * Runs one level at a time. The constructor loads the player, the background layers and the list
 * of level files, then InitLevel builds a Level from a text file and hands it the enemy and
 * dynamic-object lists. Each Update asks the ColliderManager what the player touched. It then
 * either advances to the next level, rebuilds the current one, or steps the level, player and
 * sound. After any of these it moves every dynamic object and enemy. Draw renders three sprite
 * batches in order: screen-space backgrounds, the camera-transformed world, then a screen-space
 * foreground.
 */
using CPQAlpha.Graphics;
using CPQAlpha.Sound;
using CPQAlpha.State;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace CPQAlpha.Engine
{
    public class GameEngine
    {
        private ContentManager content;
        private IServiceProvider services;
        private Player player;
        /// <summary>
        /// The dynamic objects and m_enemies are both passed to the Level constructor on each load,
        /// and are otherwise used here for collision, movement and drawing.
        /// </summary>
        private List<DynamicObject> objs;
        private ColliderManager colliderManager;

        private Camera m_camera;

        private Texture2D m_background;
        private Texture2D m_backgroundB;
        private Texture2D m_topBackground;
        private Texture2D m_midBackground;
        private Texture2D m_bottomBackground;

        private ParallaxCamera m_parallaxCam;

        private SuperTexture m_backgroundSpriteB;
        private SuperTexture m_backgroundSprite;

        private SuperTexture m_topBackgroundSprite;
        private SuperTexture m_midBackgroundSprite;
        private SuperTexture m_bottomBackgroundSprite;

        private Level m_level;
        /// <summary>
        /// Starts at -1 so that the constructor's InitLevel(++m_levelIndex) opens level 0.
        /// </summary>
        private int m_levelIndex = -1;
        private bool isDeathLevel;

        public const int NumberOfLevels = 5;
        /// <summary>
        /// Holds NumberOfLevels paths, Content/Levels/Level0.txt through Level4.txt, and the index
        /// into it is the level number.
        /// </summary>
        private string[] m_levels;
        private List<Enemy> m_enemies;

        private GraphicsDevice m_graphics;

        public GameEngine(ContentManager content, IServiceProvider services, GraphicsDevice graphic)
        {
            this.content = content;
            this.services = services;
            this.m_graphics = graphic;

            player = new Player();
            colliderManager = new ColliderManager();

            isDeathLevel = false;

            // texture loading

            objs = new List<DynamicObject>();
            m_enemies = new List<Enemy>();

            // LoadContent is what assigns the player's currentSprite, which getWidth and getHeight
            // read, so it runs before InitLevel hands the player to Level.
            player.LoadContent(content); // don't move it

            m_background = content.Load<Texture2D>("Backgrounds/BG_Back_Alive_Size");
            m_backgroundB = content.Load<Texture2D>("Backgrounds/BG_Back_Alive_Size_B");
            m_topBackground = content.Load<Texture2D>("Backgrounds/New_Top");
            m_midBackground = content.Load<Texture2D>("Backgrounds/New_Bottom");
            m_bottomBackground = content.Load<Texture2D>("Backgrounds/FG_Alive2");

            m_backgroundSpriteB = new SuperTexture(m_backgroundB, content.Load<Texture2D>("Backgrounds/BG_Back_Alive_Size_B2"), new Vector2(0, 0), 0.25f);
            m_backgroundSprite = new SuperTexture(m_background, content.Load<Texture2D>("Backgrounds/BG_Back_Alive_Size2"), new Vector2(0, 0), 0.25f);

            m_topBackgroundSprite = new SuperTexture(m_topBackground, content.Load<Texture2D>("Backgrounds/New_Top2"), new Vector2(-200, -100), .75f);
            m_midBackgroundSprite = new SuperTexture(m_midBackground, content.Load<Texture2D>("Backgrounds/New_Bottom2"), new Vector2(-200, 750), .35f);
            m_bottomBackgroundSprite = new SuperTexture(m_bottomBackground, content.Load<Texture2D>("Backgrounds/FG_Alive2"), new Vector2(-200, 1000), .75f);

            // The parallax limits span twice the background texture's width. A 2000-pixel-wide
            // background gives a 4000-pixel-wide rectangle at the texture's full height.
            m_parallaxCam = new ParallaxCamera(graphic.Viewport) { Limits = new Rectangle(0, 0, m_background.Width*2, m_background.Height) };

            m_levels = new string[NumberOfLevels];

            for (int i = 0; i < NumberOfLevels; i++)
            {
                m_levels[i] = "Content/Levels/Level" + i + ".txt";
            }
            InitLevel(++m_levelIndex);
        }

        /// <summary>
        /// Rebuilds level number level from its file and passes isBegin through to Level. Update's
        /// rebuilds of the current level pass false, and new levels use the default true.
        /// Afterwards the SAWS loop plays on levels 2 and 3 and is stopped on any other level, on
        /// every call including rebuilds.
        /// </summary>
        public void InitLevel(int level = -1, bool isBegin = true)
        {
            // Both lists are emptied before Level is constructed with them, so a rebuild does not
            // carry over enemies or objects from the previous load.
            m_enemies.Clear();
            objs.Clear();

            // The index is stored before the file is opened, so stepping past the last level
            // leaves m_levelIndex at 5 and GetCurLvl reports that value.
            m_levelIndex = level;
            try
            {
                using (Stream fileStream = TitleContainer.OpenStream(m_levels[level]))
                {
                    m_level = new Level(this.services, fileStream, level, player, m_enemies, objs, isBegin);
                }
            }
            catch (IndexOutOfRangeException)
            {
                // An index outside 0 to 4, such as the default -1 or the 5 reached after level 4,
                // makes m_levels[level] throw, so exit is requested here. m_level keeps the
                // previous Level and the sound logic below still runs.
                GameStateManager.Get().Game.Exit();
            }

            // Sound
            if (level > 1 && level < 4)
                SoundManager.PlayLoop(ESFX_LOOP.SAWS);
            else
                SoundManager.StopLoop(ESFX_LOOP.SAWS);
        }

        /// <summary>
        /// The collider result is read once per frame. Codes 1 and 2 reload level state before
        /// anything moves, and any other code falls through to the three collision checks.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // Check if player has finished the lvl
            int colliderProperty = colliderManager.checkInteraction(player, m_level);
            // Code 2 rebuilds the current level with isBegin false and crossfades from the death
            // music back to the alive music.
            if (colliderProperty == 2)
            {
                isDeathLevel = false;
                InitLevel(m_levelIndex, false);
                SoundManager.crossFadeMusic(ESFX_LOOP.MUSIC_DEATH, ESFX_LOOP.MUSIC_ALIVE);
            }
            else if (colliderProperty == 1)
            {
                // Code 1 increments m_levelIndex and loads that level, so leaving level 4 requests
                // 5 and InitLevel asks the game to exit.
                InitLevel(++m_levelIndex);
            }
            // No Input from player
            else if ((colliderManager.calculateCollide(player, m_level) == 1) && (colliderManager.checkCollisionDynamic(player, objs) == 1) && (colliderManager.checkCollisionEnemy(player, m_enemies) == 1))
            {
                // Level, player and sound advance only when calculateCollide,
                // checkCollisionDynamic and checkCollisionEnemy all return 1. && stops at the
                // first check that does not, so the later checks are not called that frame.
                m_level.Update(gameTime);
                player.Update(gameTime);
                SoundManager.Update();
            }
            else
            {
                // Any other result is handled as a death: the music crossfades to the death track
                // and the current level is rebuilt with isBegin false.
                isDeathLevel = true;
                SoundManager.crossFadeMusic(ESFX_LOOP.MUSIC_ALIVE, ESFX_LOOP.MUSIC_DEATH);
                InitLevel(m_levelIndex, false);
            }

            // These loops run after every branch, so objects and enemies created by a rebuild in
            // this same frame already take one step.
            for (int i = 0; i < objs.Count; i++)
            {
                objs[i].move();
            }

            foreach (Enemy enemy in m_enemies)
            {
               enemy.Move();
            }
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // The camera is recreated from the viewport and the player on every Draw, so its
            // position is recomputed from the player each frame.
            m_camera = new Camera(m_graphics.Viewport, player, 1);

            // The first pass uses only the resolution scale matrix, so the backgrounds stay in
            // screen space and are given the camera's X position instead. The back layer switches
            // to its B variant whenever player.Dead is nonzero.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearWrap, null, Options.Resolution.Get().getRasterizer(), null, Options.Resolution.Get().getScaleMatrix());
            // Background
            if (player.Dead == 0)
                m_backgroundSprite.Draw(spriteBatch, m_camera.Position.X);
            else
                m_backgroundSpriteB.Draw(spriteBatch, m_camera.Position.X);
            m_topBackgroundSprite.Draw(spriteBatch, m_camera.Position.X);
            m_midBackgroundSprite.Draw(spriteBatch, m_camera.Position.X);

            spriteBatch.End();

            // The second pass multiplies the scale matrix by the camera transform, so bricks,
            // player, enemies and objects are placed in world coordinates. In this deferred batch,
            // later draws appear over earlier ones.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearWrap, null, Options.Resolution.Get().getRasterizer(), null, Options.Resolution.Get().getScaleMatrix() * m_camera.GetTransform(m_graphics));
            // Bricks & Enemies
            m_level.Draw(gameTime, spriteBatch);
            player.Draw(gameTime, spriteBatch);

            foreach (Enemy enemy in m_enemies)
            {
                enemy.Draw(spriteBatch);
            }

            // Block Collider
            for (int i = 0; i < objs.Count; i++)
            {
                objs[i].draw(spriteBatch);
            }

            spriteBatch.End();

            // The third pass is screen space again and comes last, so the bottom layer is drawn
            // over the world.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearWrap, null, Options.Resolution.Get().getRasterizer(), null, Options.Resolution.Get().getScaleMatrix());
            // Foreground
            m_bottomBackgroundSprite.Draw(spriteBatch, m_camera.Position.X);

            spriteBatch.End();
        }

        /// <summary>
        /// Update never reads input itself; jumps and movement change only when the caller invokes
        /// this.
        /// </summary>
        public void ProcessInputs()
        {
            player.keyInputs();
        }

        public void Quit()
        {
        }

        public int GetCurLvl()
        {
            return m_levelIndex;
        }

        public bool GameEnd()
        {
            return false;
        }

        public bool LevelEnd()
        {
            return false;
        }

        public bool PlayerLost()
        {
            return false;
        }
    }
}
