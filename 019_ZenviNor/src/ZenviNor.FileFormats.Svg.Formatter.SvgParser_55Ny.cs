/*
 * Collects characters until four have arrived, parses them as a 16-bit hexadecimal number, and
 * gives the source an item created for that kind. It throws if the parse fails or no item results.
 * IsAtEnd never reports the end.
 */
using System;
using System.Globalization;
using ZenviNor;
using ZenviNor.FileFormats.Svg;

internal sealed class HexCharDecoder : StreamHandlerBase2
{
    private string buffer = string.Empty;

    [System.Runtime.CompilerServices.SpecialName]
    internal override bool IsAtEnd()
    {
        return false;
    }

    internal override void Accept(char value)
    {
        buffer += value.ToString();
        if (buffer.Length < 4)
        {
            return;
        }
        // A short parsed with HexNumber takes up to four hex digits, so "FFFF" becomes -1 and a
        // non-hex character fails.
        if (!short.TryParse(buffer, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var result))
        {
            throw new Exception(ResourceStrings2.GetString(-923307172));
        }
        GetSource().__n5d9eb8d15273d0c8df5ae12f(ItemFactory2.CreateForKind(result));
        // The source is checked right after its value is set; null means the kind produced
        // nothing, and the message names the parsed code.
        if (GetSource().__n94132e70f731a6d6e20b7c04() == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923307261) + result.ToString() + ResourceStrings2.GetString(-923333581));
        }
        // Lastly, a thq built from the source and the four-character buffer is handed to the
        // source.
        GetSource().__nc22053ac78d974e7742060d0(new thq(GetSource(), buffer));
    }

    internal HexCharDecoder(CodecBase codec)
        : base(codec)
    {
    }
}
