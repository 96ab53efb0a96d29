// Stand-in for Unity's Application: Quit and OpenURL are only recorded for the host, and persistent data goes to a folder the host can choose.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string dataFolder;

        /// <summary>Set by Quit; the host ends its loop when it sees it.</summary>
        internal static bool quitRequested;
        /// <summary>Every URL passed to OpenURL, oldest first.</summary>
        internal static readonly List<string> openedURLs = new List<string>();

        /// <summary>
        /// The host's choice if it set one, else UNITY_PERSISTENT_DATA_PATH if that is set, else a
        /// "VikingSettlement" folder in the temp folder; the folder is made when read.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                string path = dataFolder ?? (string.IsNullOrEmpty(env) ? Path.Combine(Path.GetTempPath(), "VikingSettlement") : env);
                Directory.CreateDirectory(path);
                return path;
            }
            internal set => dataFolder = value;
        }

        public static void Quit() => quitRequested = true;
        public static void OpenURL(string url) => openedURLs.Add(url);
    }
}
