using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using velbevel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DefenderTron.Tests
{
    /// <summary>
    /// Starts the real game (XNASkeleton.Main) one frame at a time, with its save folder in a
    /// temporary directory (DEFENDERTRON_SAVE_DIR, set by the test command).
    /// </summary>
    public sealed class RunningGame : IDisposable
    {
        public XNASkeleton.Main Main = new XNASkeleton.Main();

        public RunningGame()
        {
            Main.RunOneFrame();
        }

        /// <summary>The save file; its folder is made so a first test may delete or write it.</summary>
        public static string SaveFile
        {
            get
            {
                string folder = Path.Combine(Environment.GetEnvironmentVariable("DEFENDERTRON_SAVE_DIR"), "StorageDemoVelbevel");
                Directory.CreateDirectory(folder);
                return Path.Combine(folder, "savegame.dat");
            }
        }

        /// <summary>
        /// The keys that MonoGame's Keyboard.GetState reports as down; a test holds a key as a
        /// player does by adding it here for some frames.
        /// </summary>
        public static List<Keys> HeldKeys
        {
            get { return (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }
        }

        public GameEngine Ge
        {
            get { return Field<GameEngine>(Main, "ge"); }
        }

        public string State
        {
            get { return Field<object>(Main, "gameState").ToString(); }
        }

        /// <summary>
        /// Clicks a title menu label the way a player does: inside a frame, whose Draw then shows
        /// the new screen before the next Update resets it.
        /// </summary>
        public void ClickTitle(string label)
        {
            Field<GameTitle>(Main, "gameTitle").ClickedPart(null, label);
            typeof(XNASkeleton.Main).GetMethod("Draw", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Main, new object[] { new GameTime() });
            Frames(2);
        }

        public static RunningGame Play(string label)
        {
            RunningGame game = new RunningGame();
            game.ClickTitle(label);
            return game;
        }

        /// <summary>
        /// A shot from the ship placed so that its next move lands on the target.
        /// </summary>
        public void Shoot(Blob3D target)
        {
            SpaceGuardBullet bullet = new SpaceGuardBullet(Ge, 0);
            bullet.Position = target.Position - new Vector3(bullet.Velocity, 0, 0);
            bullet.Active = true;
            Ge.CurrentLevel.LevelItems.Add(bullet);
        }

        /// <summary>
        /// An enemy shot on the ship for each point of its shield, then frames until it is back or
        /// the game is over.
        /// </summary>
        public void DestroyShip()
        {
            for (int i = 0; i < SpaceGuard.DEFAULT_SHIELD && Ge.SpaceGuard.Active; i++)
            {
                GeometronBullet shot = new GeometronBullet(Ge);
                shot.Position = Ge.SpaceGuard.Position;
                shot.Active = true;
                Ge.CurrentLevel.LevelItems.Add(shot);
                Frames(61);
            }
            Assert.False(Ge.SpaceGuard.Active);
            Frames(125);
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Main.RunOneFrame();
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)Find(owner, name).GetValue(owner);
        }

        public static void SetField(object owner, string name, object value)
        {
            Find(owner, name).SetValue(owner, value);
        }

        private static FieldInfo Find(object owner, string name)
        {
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null)
                    return f;
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        public void Dispose()
        {
            Main.Dispose();
        }
    }
}
