/*
 * Detects ePUB input by checking the stream's signature and then scanning the reader's attributes.
 * It looks for a name that matches one lookup string, ignoring case, whose UTF-8 content,
 * lowercased and trimmed, equals another. The first match yields Epub format info with UTF-8
 * encoding, and anything else yields null.
 */
using System;
using System.Text;
using ZenbeMex;

/// <summary>
/// Provides methods for detecting ePUB-related file formats.
/// </summary>
internal static class EpubFormatDetector
{
    internal static FileFormatInfo DetectEpubFormat(DocumentStream stream)
    {
        // Rewinding makes the signature check start at the beginning, whatever was read before.
        stream.Rewind();

        if (!stream.StartsWith(EntryStreamReader.GetSignature()))
            return null;

        using (EntryStreamReader xmlReader = new EntryStreamReader(stream.GetStream()))
        {
            while (xmlReader.MoveToNextAttribute())
            {
                if (string.Equals(xmlReader.GetName(), StringTable2.Lookup(-2076354841), StringComparison.OrdinalIgnoreCase) == false)
                    continue;

                string namespaceValue = Encoding.UTF8.GetString(xmlReader.ReadContentAsBytes());
                if (namespaceValue.ToLowerInvariant().Trim() ==
                   StringTable2.Lookup(-2076875153))
                {
                    FileFormatInfo info = new FileFormatInfo();
                    info.SetLoadFormat(LoadFormat.Epub);
                    info.SetEncoding(Encoding.UTF8);
                    return info;
                }
            }
        }

        return null;
    }
}
