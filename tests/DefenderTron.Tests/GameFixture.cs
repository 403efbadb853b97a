using System;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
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

        public static string SaveFile
        {
            get { return Path.Combine(Environment.GetEnvironmentVariable("DEFENDERTRON_SAVE_DIR"), "StorageDemoVelbevel", "savegame.dat"); }
        }

        public GameEngine Ge
        {
            get { return Field<GameEngine>(Main, "ge"); }
        }

        public string State
        {
            get { return Field<object>(Main, "gameState").ToString(); }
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
