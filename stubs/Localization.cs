// Stand-in for Fidelity.Localization: strings come from strings.txt (key=text lines) beside the
// program, which ships with the main code; a key with no entry gives the key itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Fidelity.Localization
{
    public class Locale
    {
        private readonly Dictionary<string, string> strings = File.ReadLines(Path.Combine(AppContext.BaseDirectory, "strings.txt"))
            .Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1]);

        public static Locale Instance { get; } = new Locale();

        public static Locale GetInstance()
        {
            return Instance;
        }

        public string GetString(string key)
        {
            return strings.TryGetValue(key, out string text) ? text : key;
        }
    }
}
