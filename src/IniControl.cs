/*
 * Keeps settings as key=value lines under [section] headers in a text file. getIni scans the lines
 * top down, tracking the current header, and returns the trimmed value of the first matching key.
 * setIni reads the whole file, replaces or inserts one line, and writes it all back. Section and
 * key names must match exactly, case included. key_of takes the text before the first '=' and
 * gives null when a line has none or starts with it.
 */
using System.Collections.Generic;
using System.IO;

namespace inicls
{
    /// <summary>Reads and writes "key=value" lines under "[section]" headers of an ini file.</summary>
    public class IniControl
    {
        /// <summary>The value, or "error" when the file, the section or the key is missing.</summary>
        public static string getIni(string file, string section, string key)
        {
            if (!File.Exists(file)) return "error";

            string sec = "";
            foreach (string line in File.ReadAllLines(file))
            {
                string l = line.Trim();
                if (l.StartsWith("["))
                    sec = l;
                else if (sec == "[" + section + "]" && key_of(l) == key)
                    return l.Substring(l.IndexOf('=') + 1).Trim();
            }
            return "error";
        }

        public static void setIni(string file, string section, string key, string value)
        {
            List<string> lines = File.Exists(file) ? new List<string>(File.ReadAllLines(file)) : new List<string>();
            int h = lines.FindIndex(l => l.Trim() == "[" + section + "]");
            if (h < 0)
            {
                lines.Add("[" + section + "]");
                h = lines.Count - 1;
            }

            int i = h + 1;
            while (i < lines.Count && !lines[i].Trim().StartsWith("[") && key_of(lines[i]) != key)
                i++;
            // A key found in the section is replaced where it stands; otherwise the new line goes
            // right after the header, so newer keys sit above older ones. Example: setting b in
            // "[s]","a=1" gives "[s]","b=…","a=1".
            if (i < lines.Count && key_of(lines[i]) == key)
                lines[i] = key + "=" + value;
            else
                lines.Insert(h + 1, key + "=" + value);

            File.WriteAllLines(file, lines);
        }

        private static string key_of(string line)
        {
            int eq = line.IndexOf('=');
            return eq > 0 ? line.Substring(0, eq).Trim() : null;
        }
    }
}
