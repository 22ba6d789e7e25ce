using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using CPQAlpha;
using CPQAlpha.Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CPQAlpha.Tests
{
    /// <summary>
    /// One game for the whole run (fonts and sounds load once): a real window and device under
    /// Xvfb. Each frame runs one Update and one Draw with the keys a test holds.
    /// </summary>
    public class GameFixture : IDisposable
    {
        public Game1 Game { get; } = new Game1();

        public GameFixture()
        {
            Game.IsFixedTimeStep = false;
            Game.RunOneFrame();
        }

        /// <summary>
        /// The keys that the keyboard reports as down from now on.
        /// </summary>
        public void Hold(params Keys[] keys)
        {
            typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new List<Keys>(keys) });
        }

        public void Frame(params Keys[] keys)
        {
            Hold(keys);
            Game.RunOneFrame();
        }

        /// <summary>
        /// Whether the game was asked to end; the request is taken back so the run goes on.
        /// </summary>
        public bool TakeExitRequest()
        {
            FieldInfo field = typeof(Game).GetField("_shouldExit", BindingFlags.NonPublic | BindingFlags.Instance);
            bool requested = (bool)field.GetValue(Game);
            field.SetValue(Game, false);
            typeof(Game).GetField("_suppressDraw", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Game, false);
            return requested;
        }

        public Player NewPlayer(Vector2 position)
        {
            Player player = new Player();
            player.LoadContent(Game.Content);
            player.Position = position;
            return player;
        }

        /// <summary>
        /// A level read from rows joined by '/'.
        /// </summary>
        public Level NewLevel(Player player, string rows, List<Enemy> enemies = null, List<DynamicObject> objs = null)
        {
            Stream stream = new MemoryStream(Encoding.ASCII.GetBytes(rows.Replace('/', '\n')));
            return new Level(Game.Services, stream, 0, player, enemies ?? new List<Enemy>(), objs ?? new List<DynamicObject>());
        }

        public static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(name);
        }

        public static void SetField(object owner, string name, object value)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null)
                {
                    field.SetValue(owner, value);
                    return;
                }
            }
            throw new MissingFieldException(name);
        }

        public void Dispose()
        {
            Game.Dispose();
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
