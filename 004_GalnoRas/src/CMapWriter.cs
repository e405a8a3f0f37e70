/*
 * Wraps a font renderer created from a font descriptor and uses it both to filter text and to
 * write PostScript font resources. EncodeText keeps only characters for which the renderer's cache
 * returns a non-negative index. WriteCMap writes the font data, then a ToUnicode CMap, then a
 * composefont line that joins them under names built from the font's full name.
 */
using System;
using System.Text;
using System.IO;

#pragma warning disable 612,618

internal sealed class CMapWriter
{
    readonly FontCacheBase fontCache;
    readonly ToUnicodeCMapWriter cmapWriter;
    readonly StringBuilder builder = new StringBuilder();

    internal CMapWriter(FontDescriptor2 presentation)
    {
        fontCache = presentation.CreateRenderer(false, true, false);
        cmapWriter = new ToUnicodeCMapWriter(fontCache);

        fontCache.GetCachedIndex(32);
    }

    internal string EncodeText(String str)
    {
        builder.Length = 0;

        using (CodePointEnumerator codePoints = new CodePointEnumerator(str))
        {
            foreach (int chr in codePoints)
            {
                int index = fontCache.GetCachedIndex(chr);
                if (index < 0)
                    continue;
                builder.Append(CodePoints.FromCodePoint(chr));
            }
        }

        return builder.ToString();
    }

    internal void WriteCMap(Stream stream)
    {
        fontCache.ExportToStream(stream);

        PostScriptWriter2 helper = new PostScriptWriter2(stream);
        cmapWriter.WriteCMap(helper, String.Format("AWCMap{0}", CMapName()));
        helper.WriteLine("/AW{0} /AWCMap{0} [/{0}] composefont pop", CMapName());
    }

    internal String CMapName()
    {
        return fontCache.GetContext().GetFullName();
    }
}
