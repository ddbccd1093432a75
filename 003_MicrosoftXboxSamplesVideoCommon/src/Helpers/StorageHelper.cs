namespace Microsoft.Xbox.Samples.Video.Common.Helpers
{
    using System;
    using System.IO;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Storage;

    /// <summary>
    /// Implement operation for save and read data using Xbox custom storage container
    /// </summary>
    public static class StorageHelper
    {
        /// <summary>
        /// Opens Xbox storage container using given storage device and performs given action with result container. Closes the container.
        /// </summary>
        /// <param name="filename">Container name.</param>
        /// <param name="playerIndex">The player index.</param>
        /// <param name="toPerformAction">Action to be performed with opened container.</param>
        /// <param name="async">Operation should be finished synchronously to closing container or it can be run as asynchronous operation independent from method flow.</param>
        private static void DoOnContainerAndClose(string filename, PlayerIndex playerIndex, Action<StorageContainer> toPerformAction, bool async)
        {
            try
            {
                // Every call builds a new StorageDevice for the player, so no device or container
                // stays open between calls.
                StorageDevice storage = new StorageDevice(playerIndex);
                if (async)
                {
                    // In async mode the container is opened, used and disposed on the completion
                    // callback, after this method has already returned.
                    storage.BeginOpenContainer(filename, filename, (asyncResult) => DoOnStorageReady(storage, asyncResult, toPerformAction), null);
                }
                else
                {
                    // In sync mode the wait handle blocks the calling thread until the container
                    // is open, so the action has finished before this method returns.
                    IAsyncResult result = storage.BeginOpenContainer(filename, filename, null, null);
                    result.AsyncWaitHandle.WaitOne();

                    DoOnStorageReady(storage, result, toPerformAction);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Does the on storage ready.
        /// </summary>
        /// <param name="storage">The storage.</param>
        /// <param name="asyncResult">The async result.</param>
        /// <param name="toPerformAction">To perform action.</param>
        private static void DoOnStorageReady(StorageDevice storage, IAsyncResult asyncResult, Action<StorageContainer> toPerformAction)
        {
            try
            {
                // Any exception from opening, from the action or from disposing is swallowed, so
                // callers see no failure; the container is disposed even if the action throws.
                using (StorageContainer container = storage.EndOpenContainer(asyncResult))
                {
                    toPerformAction.Invoke(container);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Saves user data to specified storage container (use async version of this method preferably).
        /// </summary>
        /// <param name="data">The data to save.</param>
        /// <param name="filename">The container filename (used as container name).</param>
        /// <param name="playerIndex">The index of player (can be used for storage per user per device case).</param>
        public static void SaveData(string data, string filename, PlayerIndex playerIndex)
        {
            DoOnContainerAndClose(filename, playerIndex, (container) =>
            {
                // CreateFile is called with the same name as the container, so each container
                // holds exactly one file named after it.
                using (StreamWriter writeFile = new StreamWriter(container.CreateFile(filename)))
                {
                    writeFile.Write(data);
                }
            }, false);
        }

        /// <summary>
        /// Saves user data to specified storage container in async mode.
        /// </summary>
        /// <param name="data">The data to save.</param>
        /// <param name="filename">The container filename (used as container name).</param>
        /// <param name="playerIndex">The index of player (can be used for storage per user per device case).</param>
        public static void SaveDataAsync(string data, string filename, PlayerIndex playerIndex)
        {
            // Only the async flag differs from SaveData; the caller gets no signal when the write
            // completes or fails.
            DoOnContainerAndClose(filename, playerIndex, (container) =>
            {
                using (StreamWriter writeFile = new StreamWriter(container.CreateFile(filename)))
                {
                    writeFile.Write(data);
                }
            }, true);
        }

        /// <summary>
        /// Loads user data from specified storage container synchronously.
        /// </summary>
        /// <param name="filename">The filename (container name).</param>
        /// <param name="playerIndex">The index of player (same as in SaveData method).</param>
        /// <param name="defaultValue">The default value to return in case of error.</param>
        /// <returns>Returns user data.</returns>
        public static string LoadData(string filename, PlayerIndex playerIndex, string defaultValue = "")
        {
            // The default survives when the file is missing or any step throws, because failures
            // are swallowed below.
            string ret = defaultValue;

            // This load runs in sync mode, so ret is assigned before it is returned.
            DoOnContainerAndClose(filename, playerIndex, (container) =>
            {
                if (container.FileExists(filename))
                {
                    using (StreamReader readFile = new StreamReader(container.OpenFile(filename, FileMode.Open)))
                    {
                        ret = readFile.ReadToEnd();
                    }
                }
            }, false);

            return ret;
        }

        /// <summary>
        /// Loads user data from specified storage container and passes it to the given callback.
        /// </summary>
        /// <param name="filename">The filename (container name).</param>
        /// <param name="playerIndex">The index of player (same as in SaveData method).</param>
        /// <param name="onCompleted">The callback invoked after completion of loading process.</param>
        /// <param name="defaultValue">The default value to return in case of error.</param>
        public static void LoadDataAsync(string filename, PlayerIndex playerIndex, Action<string> onCompleted, string defaultValue = "")
        {
            string ret = defaultValue;

            // Although named async, this passes false, so loading blocks the caller just as
            // LoadData does.
            DoOnContainerAndClose(filename, playerIndex, (container) =>
            {
                if (container.FileExists(filename))
                {
                    using (StreamReader readFile = new StreamReader(container.OpenFile(filename, FileMode.Open)))
                    {
                        ret = readFile.ReadToEnd();
                    }
                }
            }, false);

            // The load has finished here, so the callback gets the file's text, or the default
            // value when the file is missing or reading fails.
            onCompleted(ret);
        }
    }
}
