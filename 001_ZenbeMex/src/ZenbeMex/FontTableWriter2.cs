/*
 * Writes the document's font table as one enclosing element with a child element per font. Each
 * child carries the font's name, a file name, and pitch and family codes. An extra attribute is
 * added for charset 2. Fonts whose name StringHelper.dwlf rejects are skipped entirely.
 */
using System;

namespace ZenbeMex
{
    internal sealed class FontTableWriter2
    {
        [XAttr.xzi]
        private readonly OdtWriter odtWriter;
        internal FontTableWriter2(OdtWriter writer)
        {
            odtWriter = writer;
        }
        internal void WriteFontTable()
        {
            var writer = odtWriter.GetContentWriter();
            writer.brdo(StringTable.cgza(1247328222));

            foreach (var font in odtWriter.GetDocument().FontInfos)
            {
                WriteFont(font);
            }

            // Closes with the same element name as the opening call above.
            writer.brdp(StringTable.cgza(1247328222));
        }
        private void WriteFont(Fonts.FontInfo font)
        {
            if (StringHelper.dwlf(font.Name))
            {
                var writer = odtWriter.GetContentWriter();
                writer.brdo(StringTable.cgza(1247742338));
                writer.eycp(StringTable.cgza(1247329176), font.Name);

                // The file name is the font name with ".ttf" appended, so "Body" becomes
                // "Body.ttf".
                writer.eycp(StringTable.cgza(1247328185), String.Format("{0}.ttf", font.Name));
                writer.eycp(StringTable.cgza(1247328163), DocumentCodeTables.FontPitchToCode(font.Pitch));

                string family = DocumentCodeTables.FontFamilyToCode(font.Family);
                writer.eycp(StringTable.cgza(1247328148), family);

                // Only charset 2 gets this extra attribute; other charsets write none.
                if (font.Charset == 2)
                {
                    writer.eycp(StringTable.cgza(1247328116), StringTable.cgza(1247742324));
                }

                writer.brdp(StringTable.cgza(1247742338));
            }
        }
    }
}
