/*
 * Scans a folder, by default the Fonts folder beside the system directory, reads every file whole
 * and keeps from each font only its cmap table record together with the bytes it points to. Single
 * fonts and collections are told apart by their first four bytes, and a collection is split into
 * per-font directories parsed like single fonts. After parsing, each kept record receives a
 * payload copied from the original file bytes and is told through OnLoaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

internal sealed class SystemFontLoader
{
    public SystemFontLoader()
    {
    }

    /// <summary>
    /// Tries to load glyphs data from current system windows ttf fonts, if 
    /// exists
    /// </summary>
    /// <returns>An evaluated font collection.</returns>
    internal ItemContainer[] GetSystemFonts()
    {
        // The parent of the system folder is combined with "Fonts"; a missing folder yields an
        // empty result.
        DirectoryInfo directoryInfo = Directory.GetParent(Environment.GetFolderPath(Environment.SpecialFolder.System));
        string fontsFolder = Path.Combine(directoryInfo.FullName, "Fonts");
        return LoadFontsFromFolder(fontsFolder);
    }

    /// <summary>
    /// Tries to load glyphs data from specified folder ttf fonts, if 
    /// exists
    /// </summary>
    /// <param name="folderPath">
    /// Specified folder for glyphs search
    /// </param>
    /// <returns>An evaluated font collection.</returns>
    internal ItemContainer[] LoadFontsFromFolder(string folderPath)
    {
        List<ItemContainer> fonts = new List<ItemContainer>();
        if (Directory.Exists(folderPath))
        {
            SystemFontLoader fontParser = new SystemFontLoader();
            // Every file is read regardless of extension; unrecognized files contribute nothing.
            foreach (var file in Directory.GetFiles(folderPath))
            {
                fonts.AddRange(fontParser.ParseFontFile(File.ReadAllBytes(file)));
            }
        }
        return fonts.ToArray();
    }

    /// <summary>
    /// Tries to load glyphs data from TrueType, OpenType or font collection
    /// data, if any.
    /// </summary>
    /// <param name="data">Glyphs source is the collection of bytes which includes the 
    /// complete glyphs information.</param>
    /// <returns>An evaluated font collection.</returns>
    internal ItemContainer[] ParseFontFile(byte[] data)
    {
        ItemContainer[] fonts = new ItemContainer[0];
        if ((data != null) && (data.Length > 4))
        {
            // The first four bytes are read big-endian; the two accepted values select a single
            // font and the ASCII text "ttcf" a collection, while anything else yields no fonts.
            uint signature = BigEndianConverter.ReadUInt32(data, 0);
            if ((signature == 0x00010000) || (signature == 0x4F54544F))
            {
                fonts = new[] {ParseTrueType(data)};
            }
            else if (Encoding.ASCII.GetString(data, 0, 4) == "ttcf")
            {
                fonts = ParseCollection(data);
            }
        }

        foreach (var font in fonts)
        {
            // The filter guarantees GetDataLength() + GetDataOffset() fits in data, which is
            // exactly the span the copy reads: GetDataOffset() bytes starting at index
            // GetDataLength().
            foreach (
                var tableEntrySubsectionData in
                    from tableEntry in font.aglu
                    where (tableEntry.GetDataLength() > 0) && (tableEntry.GetDataOffset() > 0)
                          && ((long) tableEntry.GetDataLength() + tableEntry.GetDataOffset() <= data.Length)
                    select tableEntry)
            {
                tableEntrySubsectionData.SetPayload(new byte[tableEntrySubsectionData.GetDataOffset()]);
                Array.Copy(
                    data,
                    tableEntrySubsectionData.GetDataLength(),
                    tableEntrySubsectionData.GetPayload(),
                    0,
                    tableEntrySubsectionData.GetDataOffset());
                tableEntrySubsectionData.OnLoaded();
            }
        }
        return fonts;
    }

    /// <summary>
    /// Reads the table count at byte 4 and 16-byte records from byte 12, stopping at the first
    /// record that would run past the data; 20 tables in 200 bytes let only records 0 to 10 be
    /// read. Only the first record tagged cmap is kept.
    /// </summary>
    private ItemContainer ParseTrueType(byte[] data)
    {
        var fontDescr = new ItemContainer();
        if (data.Length < 6)
        {
            return fontDescr;
        }

        var tableEntryArray = new byte[16];
        var numTables = BigEndianConverter.ReadUInt16(data, 4);
        for (ushort num = 0; num < numTables; num++)
        {
            if (12 + ((num + 1)*16) > data.Length)
            {
                break;
            }

            Array.Copy(data, 12 + (num*16), tableEntryArray, 0, 16);
            EntryHeader entry = ReadTableEntry(tableEntryArray);
            if (entry.GetName() == "cmap")
            {
                fontDescr.aglu.Add(entry);
                break;
            }
        }
        return fontDescr;
    }

    private ItemContainer[] ParseCollection(byte[] data)
    {
        if (data.Length < 12)
        {
            return new ItemContainer[0];
        }

        // The font count at byte 8 is capped by how many 4-byte offsets fit after the 12-byte
        // header; 40 bytes allow at most 7.
        uint numFonts = BigEndianConverter.ReadUInt32(data, 8);
        long maxFonts = (data.Length - 12)/4;
        if (numFonts > maxFonts)
        {
            numFonts = (uint) maxFonts;
        }

        var fonts = new List<ItemContainer>((int) numFonts);
        for (var i = 0; i < numFonts; i++)
        {
            var offsetTable = BigEndianConverter.ReadUInt32(data, 12 + (i*4));
            // A font whose directory would run past the data is skipped instead of failing the
            // whole collection; each kept directory is copied out and parsed on its own.
            if ((long) offsetTable + 6 > data.Length)
            {
                continue;
            }

            var numTables = BigEndianConverter.ReadUInt16(data, (int) (offsetTable + 4));
            var offsetDataSoFar = 12 + numTables*16;
            if ((long) offsetTable + offsetDataSoFar > data.Length)
            {
                continue;
            }

            var dataOffset = new byte[offsetDataSoFar];
            Array.Copy(data, offsetTable, dataOffset, 0, offsetDataSoFar);
            fonts.Add(ParseTrueType(dataOffset));
        }

        return fonts.ToArray();
    }

    /// <summary>
    /// Takes the tag from bytes 0 to 3 and big-endian values from bytes 8 and 12, passed as the
    /// second and third constructor arguments; bytes 4 to 7 are not read. A cmap tag gets a
    /// ResourceRecord2.
    /// </summary>
    private EntryHeader ReadTableEntry(byte[] data)
    {
        var tag = new byte[4];
        Array.Copy(data, 0, tag, 0, 4);

        string strTag = Encoding.ASCII.GetString(tag, 0, 4);
        var checkSum = BigEndianConverter.ReadUInt32(data, 8);
        var position = BigEndianConverter.ReadUInt32(data, 12);
        EntryHeader entry = null;
        switch (strTag)
        {
            case "cmap":
                entry = new ResourceRecord2(tag, checkSum, position);
                break;
            default:
                entry = new EntryHeader(tag, checkSum, position);
                break;
        }

        return entry;
    }
}
