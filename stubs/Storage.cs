// Stand-in for XNA's Microsoft.Xna.Framework.Storage, which MonoGame does not have. It does real
// file I/O: a container is the folder SavedGames/<name> under the user's local application data
// folder ($XDG_DATA_HOME on Linux). The selector completes at once, as XNA's does on a PC.
using System;
using System.IO;
using System.Threading;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        private class CompletedResult : IAsyncResult
        {
            public CompletedResult(object state, object value)
            {
                AsyncState = state;
                Value = value;
            }

            public object Value;

            /// <summary>Hands the finished result to the callback, if any, and returns it.</summary>
            public static IAsyncResult Finish(AsyncCallback callback, object state, object value)
            {
                IAsyncResult result = new CompletedResult(state, value);
                if (callback != null)
                {
                    callback(result);
                }
                return result;
            }

            public object AsyncState { get; }
            public WaitHandle AsyncWaitHandle { get; } = new ManualResetEvent(true);
            public bool CompletedSynchronously { get { return true; } }
            public bool IsCompleted { get { return true; } }
        }

        /// <summary>The device's root: the local application data folder when it was chosen.</summary>
        private readonly string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);

        /// <summary>False once the device's folder is gone, as a removed drive would be.</summary>
        public bool IsConnected { get { return Directory.Exists(root); } }

        public static IAsyncResult BeginShowSelector(AsyncCallback callback, object state)
        {
            return CompletedResult.Finish(callback, state, new StorageDevice());
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return (StorageDevice)((CompletedResult)result).Value;
        }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            string folder = Path.Combine(root, "SavedGames", displayName);
            return CompletedResult.Finish(callback, state, new StorageContainer(folder));
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return (StorageContainer)((CompletedResult)result).Value;
        }
    }

    public class StorageContainer : IDisposable
    {
        private readonly string folder;

        internal StorageContainer(string folder)
        {
            this.folder = folder;
            Directory.CreateDirectory(folder);
        }

        public bool FileExists(string file)
        {
            return File.Exists(Path.Combine(folder, file));
        }

        public Stream OpenFile(string file, FileMode fileMode)
        {
            return File.Open(Path.Combine(folder, file), fileMode);
        }

        public void Dispose() { }
    }
}
