/*
 * Replacement for the ES0003U library's text file helpers.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ES0003U.Common
{
    public static class TextFileManager
    {
        public static void WriteFile(string path, List<string> lines)
        {
            File.WriteAllLines(path, lines);
        }

        public static void ReadFile(string path, out List<string> lines)
        {
            lines = File.ReadAllLines(path).ToList();
        }
    }
}
