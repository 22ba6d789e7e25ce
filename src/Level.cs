/*
 * Builds a tile grid from a text stream, one character per cell, and creates the textures,
 * animations, moving platform and enemy that each character calls for. The constructor and Reset
 * both run LoadTiles, which reads every line and asks LoadTile for each cell in row order.
 * LoadTile also fills triggerableTile and writes into the player, enemy and object lists handed in
 * by the caller. Update and Draw walk the grid each frame, and Dispose unloads what was loaded
 * through the level's ContentManager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using CPQAlpha.Graphics;
using CPQAlpha.Engine;

#pragma warning disable 1591
#pragma warning disable 1587
#pragma warning disable 1584
namespace CPQAlpha
{
    /// <summary>
    /// IDisposable lets the owner release this level's content through Dispose once the level is no
    /// longer drawn.
    /// </summary>
    public class Level : IDisposable
    {
        private Player m_player;
        /// <summary>
        /// Caller's list of moving objects; LoadTile only appends to it while it is empty and
        /// otherwise changes its first entry.
        /// </summary>
        private List<DynamicObject> objs;
        /// <summary>
        /// Tiles listed for outside switching and exposed by GetTriggerables. LoadTiles clears and
        /// refills this list rather than replacing it, so a reference taken earlier stays current
        /// across a reload.
        /// </summary>
        private List<Tile> triggerableTile;
        /// <summary>
        /// Caller's enemy list; as with objs, only its first entry is created or updated here.
        /// </summary>
        private List<Enemy> m_enemies;

        public ContentManager Content { get { return m_content; } set { m_content = value; } }

        /// <summary>
        /// isBegin decides whether the '@' cell places the player. The player, enemy and object
        /// lists must be set before loading, because LoadTile reads and fills them.
        /// </summary>
        public Level(IServiceProvider provider, Stream fileStream, int levelIndex, Player player, List<Enemy> enemies, List<DynamicObject> objs, bool isBegin = true)
        {
            triggerableTile = new List<Tile>();
            // The content root is "Content", so every Load path below is relative to it. A manager
            // owned by the level lets Dispose unload the level's own assets without touching other
            // managers.
            m_content = new ContentManager(provider, "Content");
            m_player = player;
            m_enemies = enemies;
            this.objs = objs;
            // This runs last because LoadTile needs the lists and the content manager assigned
            // above.
            LoadTiles(fileStream, isBegin);
        }

        private ContentManager m_content;

        private Tile[,] m_tiles;
        /// <summary>
        /// The grid is indexed [x, y], column first, matching the character at lines[y][x].
        /// </summary>
        public Tile[,] Tiles { get { return m_tiles; } private set { m_tiles = value; } }

        /// <summary>
        /// Width is the number of columns (first dimension) and Height the number of rows. Both
        /// read m_tiles, which the constructor fills.
        /// </summary>
        public int Width { get { return m_tiles.GetLength(0); } }
        public int Height { get { return m_tiles.GetLength(1); } }

        /// <summary>
        /// Updates every non-null tile, row by row, left to right, once per call.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            for (int y = 0; y < Height; ++y)
            {
                for (int x = 0; x < Width; ++x)
                {
                    if (m_tiles[x, y] != null)
                    {
                        m_tiles[x, y].Update(gameTime);
                    }
                }
            }
        }

        /// <summary>
        /// gameTime is not read; drawing is handed to DrawTiles.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            DrawTiles(spriteBatch);
        }

        /// <summary>
        /// Returns the live list, not a copy, so a caller that changes it changes the level.
        /// </summary>
        public List<Tile> GetTriggerables()
        {
            return triggerableTile;
        }

        /// <summary>
        /// Pixel rectangle of cell (x, y). For x = 3, y = 2 the corner is (3·Tile.Width,
        /// 2·Tile.Height) and the size is one tile.
        /// </summary>
        public Rectangle GetTileBounds(int x, int y)
        {
            return new Rectangle(x * Tile.Width, y * Tile.Height, Tile.Width, Tile.Height);
        }

        /// <summary>
        /// Rebuilds the grid from a new stream with isBegin left true, so the player returns to the
        /// '@' cell. objs and the enemy list are not cleared, so their first entries get new
        /// endpoints instead of being created again, and each keeps the tile it was built with.
        /// Textures and some tile types are picked again from the current m_player.Dead.
        /// </summary>
        public void Reset(Stream fileStream)
        {
            LoadTiles(fileStream);
        }

        private void LoadTiles(Stream fileStream, bool isBegin = true)
        {
            // Cleared first so the list holds only tiles of the grid about to be built.
            triggerableTile.Clear();
            // Load the level and ensure all of the lines are the same length.
            int width;
            List<string> lines = new List<string>();
            // Disposing the reader also closes fileStream, so every load, including Reset, needs a
            // new stream.
            using (StreamReader reader = new StreamReader(fileStream))
            {
                string line = reader.ReadLine();
                // The first line sets the width that every line must match, so the stream must
                // hold at least one line.
                width = line.Length;
                while (line != null)
                {
                    lines.Add(line);
                    // A line of another length stops the load with this exception before any tile
                    // is built, leaving the previous grid in place.
                    if (line.Length != width)
                        throw new Exception("ASCII level structure is invalid.");
                    line = reader.ReadLine();
                }
            }

            // Allocate the tile grid.
            m_tiles = new Tile[width, lines.Count];

            // Loop over every tile position,
            for (int y = 0; y < Height; ++y)
            {
                // Cells are built row by row, left to right. For a pair of markers, the one met
                // first creates the shared object and the other only sets its endpoint.
                for (int x = 0; x < Width; ++x)
                {
                    // to load each tile.
                    char tileType = lines[y][x];
                    m_tiles[x, y] = LoadTile(tileType, x, y, isBegin);
                }
            }
        }

        /// <summary>
        /// Maps one character to a tile. Most cases pick the normal asset when m_player.Dead is 0
        /// and the "_B" asset otherwise. Some cases also change TileType with it: '8' is Passable
        /// or Tombstone, 'T' is Blockable or Passable, and 'D', 'E', 'G' and 'H' are Passable or
        /// Blockable. Collision therefore depends on Dead at load time.
        /// </summary>
        private Tile LoadTile(char c, int x, int y, bool isBegin = true)
        {
            switch (c)
            {
                case '0': //Tile blank
                    if (m_player.Dead == 0)
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/Blank"), TileType.Passable, true, null, false, -1);
                    }
                    else
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/Blank"), TileType.Passable, true, null, false, -1);
                    }
                case '2': //Tile floor border down
                    if (m_player.Dead == 0)
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/Tuile_Floor_Down_01"), TileType.Blockable, true, null, false, -1);
                    }
                    else
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/Tuile_Floor_Down_01_B"), TileType.Blockable, true, null, false, -1);
                    }
                // The lever animation is placed at the cell's pixel position and its content is
                // loaded before the tile that holds it is built.
                case '3': //tile lever trigger
                    Animation leverAnimation;
                    if (m_player.Dead == 0)
                    {
                        leverAnimation = new Animation(x * Tile.Width, y * Tile.Height, "Mechanics/Mecanism_Animation_Lever_Left", 1, 4, 64, 64, false, false, 0, 100);
                    }
                    else
                    {
                        leverAnimation = new Animation(x * Tile.Width, y * Tile.Height, "Mechanics/Mecanism_Animation_Lever_Left_B", 1, 4, 64, 64, false, false, 0, 100);
                    }
                    leverAnimation.LoadContent(Content);
                    if (m_player.Dead == 0)
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/BlueSquare"), TileType.Trigger, false, leverAnimation, true, 0);
                    }
                    else
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/BlackSquare"), TileType.Trigger, false, leverAnimation, true, 0);
                    }
                // The same door animation serves both states. The tile is added to triggerableTile
                // and that same instance is returned for the grid.
                case '4': //tile triggerable goal left
                    Animation DoorAnimation = new Animation(x * Tile.Width, y * Tile.Height, "Mechanics/Door_Left", 1, 1, 128, 192, false, false, -1, 100);
                    DoorAnimation.LoadContent(Content);
                    if (m_player.Dead == 0)
                    {
                        triggerableTile.Add(new Tile(Content.Load<Texture2D>("Mechanics/Door_Close_Left"), TileType.TriggerableGoal, false, DoorAnimation, false, -1));
                    }
                    else
                    {
                        triggerableTile.Add(new Tile(Content.Load<Texture2D>("Mechanics/Door_Close_Lef_B"), TileType.TriggerableGoal, false, DoorAnimation, false, -1));
                    }
                    // Returning the instance just added makes the grid cell and the list share one
                    // tile.
                    return triggerableTile[triggerableTile.Count - 1];
                // Blank goal tile kept in triggerableTile like '4', with no animation.
                case 'U':
                    if (m_player.Dead == 0)
                    {
                        triggerableTile.Add(new Tile(Content.Load<Texture2D>("Tiles/Blank"), TileType.TriggerableGoal, false, null, false, -1));
                    }
                    else
                    {
                        triggerableTile.Add(new Tile(Content.Load<Texture2D>("Tiles/Blank"), TileType.TriggerableGoal, false, null, false, -1));
                    }
                    return triggerableTile[triggerableTile.Count - 1];
                // Goal tile with no animation; unlike '4', it is not listed as triggerable.
                case '5': //goal left
                    if (m_player.Dead == 0)
                    {
                        return new Tile(Content.Load<Texture2D>("Mechanics/Door_Left"), TileType.Goal, true, null, false, -1);
                    }
                    else
                    {
                        return new Tile(Content.Load<Texture2D>("Mechanics/Door_Left_B"), TileType.Goal, true, null, false, -1);
                    }
                case 'W':
                    if (m_player.Dead == 0)
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/Blank"), TileType.Goal, true, null, false, -1);
                    }
                    else
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/Blank"), TileType.Goal, true, null, false, -1);
                    }
                // Spike animation at the cell's pixel position, loaded before its tile is built.
                case '6': //Telegraphed spike trigger
                    Animation SpikeFloorAnimation;
                    if (m_player.Dead == 0)
                    {
                        SpikeFloorAnimation = new Animation(x * Tile.Width, y * Tile.Height, "Mechanics/Scie_Anim_Up_Down", 1, 9, 64, 128, false, true, -1, 100);
                    }
                    else
                    {
                        SpikeFloorAnimation = new Animation(x * Tile.Width, y * Tile.Height, "Mechanics/Scie_Anim_Up_Down_B", 1, 9, 64, 128, false, true, -1, 100);
                    }
                    SpikeFloorAnimation.LoadContent(Content);
                    if (m_player.Dead == 0)
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/GreenSquare"), TileType.Spike, false, SpikeFloorAnimation, true, -1);
                    }
                    else
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/RedSquare"), TileType.Spike, false, SpikeFloorAnimation, true, -1);
                    }
                case '7': //Tile floor center
                    if (m_player.Dead == 0)
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/Tuile_Floor_Center"), TileType.Blockable, true, null, false, -1);
                    }
                    else
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/Tuile_Floor_Center_B"), TileType.Blockable, true, null, false, -1);
                    }
                // While Dead is 0 this is an ordinary passable tile; otherwise it becomes a
                // Tombstone tile.
                case '8': //Tile respawn
                    if (m_player.Dead == 0)
                    {
                        return new Tile(Content.Load<Texture2D>("Mechanics/Grave_Left"), TileType.Passable, true, null, false, -1);
                    }
                    else
                    {
                        return new Tile(Content.Load<Texture2D>("Mechanics/Grave_Left_B"), TileType.Tombstone, true, null, false, -1);
                    }
                case 'V':
                    if (m_player.Dead == 0)
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/Blank"), TileType.Passable, true, null, false, -1);
                    }
                    else
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/Blank"), TileType.Tombstone, true, null, false, -1);
                    }
                case '9': //Tile floor right border 
                    if (m_player.Dead == 0)
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/Tuile_Floor_Corner_Down_Right_01"), TileType.Blockable, true, null, false, -1);
                    }
                    else
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/Tuile_Floor_Corner_Down_Right_01_B"), TileType.Blockable, true, null, false, -1);
                    }
                case 'F': //Tile floor left border 
                    if (m_player.Dead == 0)
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/Tuile_Floor_Corner_Down_Left_01"), TileType.Blockable, true, null, false, -1);
                    }
                    else
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/Tuile_Floor_Corner_Down_Left_01_B"), TileType.Blockable, true, null, false, -1);
                    }
                case 'I': //Left Border
                    if (m_player.Dead == 0)
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/Tuile_Floor_Left_01"), TileType.Blockable, true, null, false, -1);
                    }
                    else
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/Tuile_Floor_Left_01_B"), TileType.Blockable, true, null, false, -1);
                    }
                case 'K':
                    if (m_player.Dead == 0)
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/Tuile_Floor_Right_01"), TileType.Blockable, true, null, false, -1);
                    }
                    else
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/Tuile_Floor_Right_01_B"), TileType.Blockable, true, null, false, -1);
                    }
                case 'C'://Tile floor border down
                    if (m_player.Dead == 0)
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/Tuile_Floor_Down_02"), TileType.Passable, true, null, false, -1);
                    }
                    else
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/Tuile_Floor_Down_02_B"), TileType.Passable, true, null, false, -1);
                    }
                case 'D': //Tile floor right border 
                    if (m_player.Dead == 0)
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/Tuile_Floor_Corner_Down_Right_02"), TileType.Passable, true, null, false, -1);
                    }
                    else
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/Tuile_Floor_Corner_Down_Right_02_B"), TileType.Blockable, true, null, false, -1);
                    }
                case 'E': //Tile floor right border 
                    if (m_player.Dead == 0)
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/Tuile_Floor_Corner_Down_Right_03"), TileType.Passable, true, null, false, -1);
                    }
                    else
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/Tuile_Floor_Corner_Down_Right_03_B"), TileType.Blockable, true, null, false, -1);
                    }
                case 'G': //Tile floor left border 
                    if (m_player.Dead == 0)
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/Tuile_Floor_Corner_Down_Left_02"), TileType.Passable, true, null, false, -1);
                    }
                    else
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/Tuile_Floor_Corner_Down_Left_02_B"), TileType.Blockable, true, null, false, -1);
                    }
                case 'H': //Tile floor left border 
                    if (m_player.Dead == 0)
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/Tuile_Floor_Corner_Down_Left_03"), TileType.Passable, true, null, false, -1);
                    }
                    else
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/Tuile_Floor_Corner_Down_Left_03_B"), TileType.Blockable, true, null, false, -1);
                    }
                case 'J': //Left Border
                    if (m_player.Dead == 0)
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/Tuile_Floor_Left_02"), TileType.Passable, true, null, false, -1);
                    }
                    else
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/Tuile_Floor_Left_02_B"), TileType.Passable, true, null, false, -1);
                    }
                case 'L':
                    if (m_player.Dead == 0)
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/Tuile_Floor_Right_02"), TileType.Passable, true, null, false, -1);
                    }
                    else
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/Tuile_Floor_Right_02_B"), TileType.Passable, true, null, false, -1);
                    }
                // With objs empty, the first of 'A', 'B', 'O' or 'P' met creates the moving object
                // and its gating tile. One Tile instance is then held by the grid, triggerableTile
                // and the object, so a change to its triggered state reaches all three.
                case 'A': //tapis roulant start
                    if (objs.Count == 0)
                    {
                        if (m_player.Dead == 0)
                        {
                            triggerableTile.Add(new Tile(Content.Load<Texture2D>("Tiles/Blank"), TileType.Passable, false, null, false, -1));
                        }
                        else
                        {
                            triggerableTile.Add(new Tile(Content.Load<Texture2D>("Tiles/Blank"), TileType.Passable, false, null, false, -1));
                        }
                        if (m_player.Dead == 0)
                        {
                            // The object's constructor sets both start and position, so the new
                            // object starts at this cell's pixel corner.
                            objs.Add(new DynamicObject(Content.Load<Texture2D>("Platforms/Platform_5x1"), new Vector2(x * Tile.Width, y * Tile.Height), triggerableTile[triggerableTile.Count - 1]));
                        }
                        else
                        {
                            objs.Add(new DynamicObject(Content.Load<Texture2D>("Platforms/Platform_5x1_B"), new Vector2(x * Tile.Width, y * Tile.Height), triggerableTile[triggerableTile.Count - 1]));
                        }
                        return triggerableTile[triggerableTile.Count - 1];
                    }
                    else
                    {
                        // The object already exists, so only its start is set, which also moves it
                        // there. Example: 'A' at x = 2 and 'B' at x = 7 on one row give start
                        // (2·Tile.Width, y·Tile.Height) and end (7·Tile.Width, y·Tile.Height),
                        // whichever is met first. This cell gets a plain blank tile.
                        objs[0].setStart(new Vector2(x * Tile.Width, y * Tile.Height));
                        return new Tile(Content.Load<Texture2D>("Tiles/Blank"), TileType.Passable, true, null, false, -1);
                    }

                case 'B'://tapis roulant end
                    if (objs.Count == 0)
                    {
                        if (m_player.Dead == 0)
                        {
                            triggerableTile.Add(new Tile(Content.Load<Texture2D>("Tiles/Blank"), TileType.Passable, false, null, false, -1));
                        }
                        else
                        {
                            triggerableTile.Add(new Tile(Content.Load<Texture2D>("Tiles/Blank"), TileType.Passable, false, null, false, -1));
                        }
                        if (m_player.Dead == 0)
                        {
                            objs.Add(new DynamicObject(Content.Load<Texture2D>("Platforms/Platform_5x1"), new Vector2(x * Tile.Width, y * Tile.Height), triggerableTile[triggerableTile.Count - 1]));
                        }
                        else
                        {
                            objs.Add(new DynamicObject(Content.Load<Texture2D>("Platforms/Platform_5x1_B"), new Vector2(x * Tile.Width, y * Tile.Height), triggerableTile[triggerableTile.Count - 1]));
                        }
                        // An object created here has start and end on the same cell, so it stays
                        // put until a start marker moves its start elsewhere.
                        objs[0].setEnd(new Vector2(x * Tile.Width, y * Tile.Height));
                        return triggerableTile[triggerableTile.Count - 1];
                    }
                    else
                    {
                        if (m_player.Dead == 0)
                        {
                            objs[0].setEnd(new Vector2(x * Tile.Width, y * Tile.Height));
                        }
                        else
                        {
                            objs[0].setEnd(new Vector2(x * Tile.Width, y * Tile.Height));
                        }
                        return new Tile(Content.Load<Texture2D>("Tiles/Blank"), TileType.Passable, true, null, false, -1);
                    }
                // Enemy markers mirror the object markers: with no enemy yet, one is created at
                // this cell; otherwise only the first enemy's start is set. Both Dead branches
                // build the same enemy.
                case 'M': //enemy start
                    if (m_enemies.Count == 0)
                    {
                        if (m_player.Dead == 0)
                        {
                            m_enemies.Add(
                            new Enemy(
                                Content.Load<Texture2D>("Tiles/RedSquare"),
                                new Vector2(x * Tile.Width, y * Tile.Height)));
                        }
                        else
                        {
                            m_enemies.Add(
                            new Enemy(
                                Content.Load<Texture2D>("Tiles/RedSquare"),
                                new Vector2(x * Tile.Width, y * Tile.Height)));
                        }
                        // The enemy's cell itself is a plain passable blank tile.
                        return new Tile(Content.Load<Texture2D>("Tiles/Blank"), TileType.Passable, true, null, false, -1);
                    }
                    else
                    {
                        m_enemies[0].SetStart(new Vector2(x * Tile.Width, y * Tile.Height));
                        return new Tile(Content.Load<Texture2D>("Tiles/Blank"), TileType.Passable, true, null, false, -1);
                    }

                case 'N':
                    if (m_enemies.Count == 0)
                    {
                        if (m_player.Dead == 0)
                        {
                            m_enemies.Add(
                            new Enemy(
                                Content.Load<Texture2D>("Tiles/RedSquare"),
                                new Vector2(x * Tile.Width, y * Tile.Height)));
                        }
                        else
                        {
                            m_enemies.Add(
                            new Enemy(
                                Content.Load<Texture2D>("Tiles/RedSquare"),
                                new Vector2(x * Tile.Width, y * Tile.Height)));
                        }
                        // A new enemy created at an end marker gets its end on its own cell.
                        m_enemies[0].SetEnd(new Vector2(x * Tile.Width, y * Tile.Height));
                        return new Tile(Content.Load<Texture2D>("Tiles/Blank"), TileType.Passable, true, null, false, -1);
                    }
                    else
                    {
                        if (m_player.Dead == 0)
                        {
                            m_enemies[0].SetEnd(new Vector2(x * Tile.Width, y * Tile.Height));
                        }
                        else
                        {
                            m_enemies[0].SetEnd(new Vector2(x * Tile.Width, y * Tile.Height));
                        }
                        return new Tile(Content.Load<Texture2D>("Tiles/Blank"), TileType.Passable, true, null, false, -1);
                    }
                // 'O' and 'P' work like 'A' and 'B' but always use the normal platform texture,
                // whatever Dead is.
                case 'O': //platform start
                    if (objs.Count == 0)
                    {
                        if (m_player.Dead == 0)
                        {
                            triggerableTile.Add(new Tile(Content.Load<Texture2D>("Tiles/Blank"), TileType.Passable, false, null, false, -1));
                        }
                        else
                        {
                            triggerableTile.Add(new Tile(Content.Load<Texture2D>("Tiles/Blank"), TileType.Passable, false, null, false, -1));
                        }
                        objs.Add(new DynamicObject(Content.Load<Texture2D>("Platforms/Platform_5x1"), new Vector2(x * Tile.Width, y * Tile.Height), triggerableTile[triggerableTile.Count - 1]));
                        return triggerableTile[triggerableTile.Count - 1];
                    }
                    else
                    {
                        objs[0].setStart(new Vector2(x * Tile.Width, y * Tile.Height));
                        return new Tile(Content.Load<Texture2D>("Tiles/Blank"), TileType.Passable, true, null, false, -1);
                    }
                case 'P'://platform end
                    if (objs.Count == 0)
                    {
                        if (m_player.Dead == 0)
                        {
                            triggerableTile.Add(new Tile(Content.Load<Texture2D>("Tiles/Blank"), TileType.Passable, false, null, false, -1));
                        }
                        else
                        {
                            triggerableTile.Add(new Tile(Content.Load<Texture2D>("Tiles/Blank"), TileType.Passable, false, null, false, -1));
                        }
                        objs.Add(new DynamicObject(Content.Load<Texture2D>("Platforms/Platform_5x1"), new Vector2(x * Tile.Width, y * Tile.Height), triggerableTile[triggerableTile.Count - 1]));
                        objs[0].setEnd(new Vector2(x * Tile.Width, y * Tile.Height));
                        return triggerableTile[triggerableTile.Count - 1];
                    }
                    else
                    {
                        if (m_player.Dead == 0)
                        {
                            objs[0].setEnd(new Vector2(x * Tile.Width, y * Tile.Height));
                        }
                        else
                        {
                            objs[0].setEnd(new Vector2(x * Tile.Width, y * Tile.Height));
                        }
                        return new Tile(Content.Load<Texture2D>("Tiles/Blank"), TileType.Passable, true, null, false, -1);
                    }
                // A Blockable tile that is also listed in triggerableTile, sharing one instance
                // with the grid.
                case 'S': //Tile Door Trigger
                    if (m_player.Dead == 0)
                    {
                        triggerableTile.Add(new Tile(Content.Load<Texture2D>("Tiles/Tuile_Floor_Right_01"), TileType.Blockable, false, null, false, -1));
                    }
                    else
                    {
                        triggerableTile.Add(new Tile(Content.Load<Texture2D>("Tiles/Tuile_Floor_Right_01_B"), TileType.Blockable, false, null, false, -1));
                    }
                    return triggerableTile[triggerableTile.Count - 1];
                case 'T'://grillage
                    if (m_player.Dead == 0)
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/grillage"), TileType.Blockable, true, null, false, -1);
                    }
                    else
                    {
                        return new Tile(Content.Load<Texture2D>("Tiles/grillage_B"), TileType.Passable, true, null, false, -1);
                    }
                // PartlyBlockable platform tile, with a "_B" texture while Dead is not 0.
                case 'Y'://plateforme traversable
                    if (m_player.Dead == 0)
                    {
                        return new Tile(Content.Load<Texture2D>("Platforms/Platform_5x1"), TileType.PartlyBlockable, true, null, false, -1);
                    }
                    else
                    {
                        return new Tile(Content.Load<Texture2D>("Platforms/Platform_5x1_B"), TileType.PartlyBlockable, true, null, false, -1);
                    }
                // Blank PartlyBlockable tile with no Dead variant.
                case 'Z': //Passable enemy vector 1
                    return new Tile(Content.Load<Texture2D>("Tiles/Blank"), TileType.PartlyBlockable, true, null, false, -1);
                // Player start point.
                case '@':
                    return LoadPlayerTile(x, y, isBegin);
                // Anything else is an error.
                default:
                    // Any other character, including a space, ends the load with this exception
                    // and leaves the grid partly built.
                    throw new NotSupportedException(
                        String.Format("Tile ASCII character ({0}) is not supported.", c));
            }
        }

        /// <summary>
        /// With isBegin false the player keeps its current position. The cell itself is always a
        /// blank passable tile.
        /// </summary>
        private Tile LoadPlayerTile(int x, int y, bool isBegin = true)
        {
            // This will be overriden during gameplay.
            if (isBegin)
            {
                // Pixel position of the cell's top-left corner.
                m_player.Position = new Vector2(Tile.Width * x, Tile.Height * y);
            }
            return new Tile(Content.Load<Texture2D>("Tiles/Blank"), TileType.Passable, true, null, false, -1);
        }

        private void DrawTiles(SpriteBatch spriteBatch)
        {
            // For each row..
            for (int y = 0; y < Height; ++y)
            {
                // For each tile position
                for (int x = 0; x < Width; ++x)
                {
                    // If there is tile, draw it.
                    if (m_tiles[x, y] != null)
                    {
                        // Passes cell indices, not pixels, to Tile.Draw.
                        m_tiles[x, y].Draw(spriteBatch, new Vector2(x, y));
                    }
                }
            }
        }

        public void Dispose()
        {
            // Unloads every asset loaded through this level's ContentManager, including the
            // textures held by tiles, objects and enemies created here. They must not be drawn
            // after this call.
            Content.Unload();
        }
    }
}
