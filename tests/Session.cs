using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Text.RegularExpressions;
using Phone;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The app started on the device, driven by commands as a user would; each test starts on an empty isolated store.
    /// </summary>
    public class Session
    {
        private readonly StringWriter output = new StringWriter();
        private readonly Device device;

        static Session()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "16puzzle-tests"));
        }

        public Session(bool emptyStore = true)
        {
            if (emptyStore)
            {
                foreach (string file in Store.GetFileNames("*"))
                    Store.DeleteFile(file);
            }
            device = new Device(output);
            Running = device.Start();
        }

        public static IsolatedStorageFile Store
        {
            get { return IsolatedStorageFile.GetUserStoreForApplication(); }
        }

        public bool Running { get; private set; }

        /// <summary>
        /// Runs the commands and returns what the device printed for them.
        /// </summary>
        public string Do(params string[] commands)
        {
            int start = output.GetStringBuilder().Length;
            foreach (string command in commands)
                Running = device.Run(command);
            return output.ToString().Substring(start);
        }

        public static string Picture()
        {
            string path = Path.Combine(Path.GetTempPath(), "16puzzle-picture.jpg");
            File.WriteAllBytes(path, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
            return path;
        }

        /// <summary>
        /// The board's tiles on the last screen: the slice each shows, by its place "left,top".
        /// </summary>
        public static Dictionary<string, string> Board(string screen)
        {
            var board = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(screen, @"at (\d+,\d+): (slice [^\r\n]*)"))
                board[m.Groups[1].Value] = m.Groups[2].Value;
            return board;
        }
    }
}
