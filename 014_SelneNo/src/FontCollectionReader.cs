/*
 * Splits a font collection file into its member fonts. ReadFonts checks a four-character header
 * signature, then reads a count and that many 32-bit offsets. For each offset it opens a stream
 * from the source, builds a lookup key from the index and the offset, and lets a TrueType name
 * reader extract the names. Fonts whose names resolve become TTF entries that keep their lookup
 * key.
 */
using System;
using System.Collections.Generic;

internal sealed class FontCollectionReader : FileScannerBase
{
    StreamSource3 source;

    public FontCollectionReader(StreamSource3 stream)
    {
        source = stream;
    }

    public FontCollectionReader(string fileName)
    {
        this.source = new GroupItem(fileName);
    }

    public FontFile[] ReadFonts()
    {
        try
        {
            List<FontFile> fonts = new List<FontFile>();
            using (BinaryStreamReader reader = new BinaryStreamReader(source))
            {
                string headerSignature = reader.ReadString(4, StringDecoder.DecodeString(312475699));
                if (string.Compare(headerSignature, StringDecoder.DecodeString(312652341), true) != 0)
                {
                    throw new qt(StringDecoder.DecodeString(312476353));
                }

                // The fixed-point header field is read only to advance past it.
                reader.ReadFixed();
                var fontCount = reader.ReadUInt32();

                var fontOffsetList = new List<uint>();
                // A count of zero leaves the offset list empty, so an empty array is returned.
                for (uint i = 0; i < fontCount; i++)
                {
                    fontOffsetList.Add(reader.ReadUInt32());
                }

                var fontOffsets = fontOffsetList.ToArray();

                for (var i = 0; i < fontOffsets.Length; i++)
                {
                    var stream = (StreamSource3)source.GetValue();
                    stream.SetLength(fontOffsets[i]);
                    LookupKey fontSource = new ls(i, dex.anon(), stream,
                        fontOffsets[i]);
                    TrueTypeNameReader nameReader = new TrueTypeNameReader();
                    FontFile fontInfo = nameReader.__nc1631c0bbf2beef213199b80(fontSource.GetScope());
                    // Entries the name reader cannot resolve are dropped, and the rest of the
                    // collection is still read.
                    if (fontInfo != null)
                    {
                        fonts.Add(new FontFile(fontInfo.__n1eeada5e24a5cc62dcdd53eb(),
                            fontInfo.GetStyleName(), FontFormat.TTF, fontSource));
                    }
                }
            }

            return fonts.ToArray();
        }
        catch (FontFormatException)
        {
            throw;
        }
        catch (Exception exception)
        {
            // Format errors propagate unchanged; any other exception is wrapped, with the original
            // kept as the inner exception.
            throw new qt(StringDecoder.DecodeString(312640914), exception);
        }
    }
}
