// Stand-in helper: gives PDFsharp the machine's TrueType fonts, found by family name with fontconfig (fc-match).
using System;
using System.Collections.Generic;
using System.IO;
using PdfSharp.Fonts;
using StandIns;

namespace DraneZo
{
    internal class Fonts : IFontResolver
    {
        private static readonly object Gate = new object();
        private readonly Dictionary<string, byte[]> _faces = new Dictionary<string, byte[]>();

        /// <summary>
        /// Installs the resolver once, unless the program has set its own.
        /// </summary>
        internal static void Ensure()
        {
            lock (Gate)
            {
                if (GlobalFontSettings.FontResolver == null)
                    GlobalFontSettings.FontResolver = new Fonts();
            }
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            return new FontResolverInfo(familyName + (bold ? ":bold" : "") + (italic ? ":italic" : ""));
        }

        public byte[] GetFont(string faceName)
        {
            lock (Gate)
            {
                byte[] data;
                if (!_faces.TryGetValue(faceName, out data))
                {
                    data = File.ReadAllBytes(FindFile(faceName));
                    _faces[faceName] = data;
                }
                return data;
            }
        }

        /// <summary>
        /// The first TrueType file fontconfig offers for the pattern (PDFsharp reads TrueType outlines only).
        /// </summary>
        private static string FindFile(string pattern)
        {
            string list = OfficeTools.Run("fc-match", "-s -f \"%{file}\\n\" " + OfficeTools.Quote(pattern), 60000);
            foreach (string line in list.Split('\n'))
            {
                string file = line.Trim();
                if (file.EndsWith(".ttf", StringComparison.OrdinalIgnoreCase) && File.Exists(file))
                    return file;
            }
            throw new InvalidOperationException("No TrueType font found for " + pattern);
        }
    }
}
