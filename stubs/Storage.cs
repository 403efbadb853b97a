// Replacement for XNA's Microsoft.Xna.Framework.Storage, which MonoGame does not have. It really
// stores files: a container is a folder named after the container under one root folder. The
// root is the environment variable DEFENDERTRON_SAVE_DIR, or else a "DefenderTron" folder under
// the user's local application data. There is one device, always connected, and no selector
// is shown, so each Begin call completes at once.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageDevice
    {
        public bool IsConnected
        {
            get { return true; }
        }

        public static IAsyncResult BeginShowSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            return Completed(new StorageDevice(), callback);
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return ((Task<StorageDevice>)result).Result;
        }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            return Completed(displayName, callback);
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            string root = Environment.GetEnvironmentVariable("DEFENDERTRON_SAVE_DIR");
            if (string.IsNullOrEmpty(root))
                root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DefenderTron");
            string folder = Path.Combine(root, ((Task<string>)result).Result);
            Directory.CreateDirectory(folder);
            return new StorageContainer(folder);
        }

        private static Task<T> Completed<T>(T value, AsyncCallback callback)
        {
            Task<T> task = Task.FromResult(value);
            if (callback != null)
                callback(task);
            return task;
        }
    }

    public sealed class StorageContainer
    {
        private string folder;

        internal StorageContainer(string folder)
        {
            this.folder = folder;
        }

        public Stream OpenFile(string file, FileMode fileMode)
        {
            return File.Open(Path.Combine(folder, file), fileMode);
        }

        public Stream CreateFile(string file)
        {
            return File.Create(Path.Combine(folder, file));
        }
    }
}
