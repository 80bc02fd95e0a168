// Stand-in for the Silverlight 4 runtime's IsolatedStorageSettings: the application's settings,
// which Save writes to a file in the user's isolated store and the first use after a restart
// reads back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace System.IO.IsolatedStorage {
    public sealed class IsolatedStorageSettings {
        private const string FileName = "rbnr.settings";
        private static IsolatedStorageSettings application;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static IsolatedStorageSettings ApplicationSettings {
            get { return application ?? (application = Read()); }
        }

        // A missing key throws KeyNotFoundException.
        public object this[string key] {
            get { return values[key]; }
            set { values[key] = value; }
        }

        public void Save() {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            using (StreamWriter writer = new StreamWriter(store.CreateFile(FileName))) {
                writer.Write(JsonSerializer.Serialize(values.ToDictionary(pair => pair.Key, pair => pair.Value.ToString())));
            }
        }

        private static IsolatedStorageSettings Read() {
            IsolatedStorageSettings settings = new IsolatedStorageSettings();
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication()) {
                if (store.FileExists(FileName)) {
                    using (StreamReader reader = new StreamReader(store.OpenFile(FileName, FileMode.Open))) {
                        foreach (KeyValuePair<string, string> pair in JsonSerializer.Deserialize<Dictionary<string, string>>(reader.ReadToEnd())) {
                            settings.values[pair.Key] = pair.Value;
                        }
                    }
                }
            }
            return settings;
        }

        // A new start of the plug-in reads the store again.
        internal static void Restart() {
            application = null;
        }
    }
}
