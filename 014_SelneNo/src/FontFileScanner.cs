/*
 * Finds TrueType files in a folder and extracts each font's name table. ParseFontData checks the
 * first four bytes: one of two single-font header values leads to ReadFontEntry, and a "ttcf" tag
 * leads to ReadFontCollection, which cuts each member's header and table directory out and reads
 * it the same way. Directory entries become TiffTag records and only the name table is kept; its
 * bytes are then copied from the whole file and parsed. Where bounds are checked, truncated data
 * yields fewer or empty entries instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Utility class for getting system fonts.
/// </summary>
internal sealed class FontFileScanner
{
    internal FontEntry[] LoadSystemFonts()
    {
        // The folder is resolved relative to the parent of the system folder.
        string fontFileLocation = Path.Combine(Directory.GetParent(Environment.GetFolderPath(Environment.SpecialFolder.System)).FullName, "https://exampleurl/fonts/");
        return this.LoadFontsFromFolder(fontFileLocation);
    }

    internal FontEntry[] LoadFontsFromFolder(string folderName)
    {
        List<FontEntry> fInfos = new List<FontEntry>();
        if (Directory.Exists(folderName))
        {
            // Only files matching *.ttf in the top directory are read, each through a separate
            // scanner instance.
            FontFileScanner fReader = new FontFileScanner();
            foreach (string file in PathHelper.GetFilesBySearch(folderName, "*.ttf", SearchOption.TopDirectoryOnly))
            {
                fInfos.AddRange(fReader.ParseFontData(File.ReadAllBytes(file)));
            }
        }

        return fInfos.ToArray();
    }
    internal FontEntry[] ParseFontData(byte[] fData)
    {
        FontEntry[] fInfos = new FontEntry[0];
        if (fData != null)
        {
            // Null data, or data of four bytes or fewer, gives an empty array.
            if (fData.Length > 4)
            {
                uint val = ByteOrderConverter.ReadUInt32BigEndian(fData, 0);
                if ((val == 0x00010000) || (val == 0x4F54544F))
                {
                    fInfos = new FontEntry[] { this.ReadFontEntry(fData) };
                }
                else
                {
                    if (Encoding.ASCII.GetString(fData, 0, 4) == "ttcf")
                    {
                        fInfos = this.ReadFontCollection(fData);
                    }
                }
            }
        }

        // Table offsets are checked against the whole file and copied from it, with long math to
        // avoid overflow; e.g. offset 1000 and length 200 need at least 1200 bytes.
        foreach (FontEntry fEntry in fInfos)
        {
            foreach (TiffTag offsetInfo in fEntry.Tables)
            {
                if ((offsetInfo.DataOffset > 0) && (offsetInfo.DataLength > 0)
                    && ((long)offsetInfo.DataOffset + (long)offsetInfo.DataLength <= fData.Length))
                {
                    offsetInfo.RawData = new byte[offsetInfo.DataLength];
                    Array.Copy(fData, (int)offsetInfo.DataOffset, offsetInfo.RawData, 0, (int)offsetInfo.DataLength);
                    offsetInfo.ParseData();
                }
            }
        }

        return fInfos;
    }

    private FontEntry ReadFontEntry(byte[] fData)
    {
        FontEntry fInfo = new FontEntry();
        byte[] name = new byte[16];

        // The table count lives at bytes 4 and 5, so shorter data gives an entry with no tables.
        if (fData.Length < 6)
        {
            return fInfo;
        }

        ushort numTables = ByteOrderConverter.ReadUInt16BigEndian(fData, 4);
        for (ushort tableCounter = 0; tableCounter < numTables; tableCounter++)
        {
            // Directory entries are 16 bytes each from offset 12, e.g. entry 2 spans bytes 44 to
            // 59; an entry past the end stops the scan.
            if (12 + tableCounter * 16 + 16 > fData.Length)
            {
                break;
            }

            Array.Copy(fData, 12 + tableCounter * 16, name, 0, 16);
            TiffTag offInfo = CreateTable(name);

            // The scan stops at the name table, and no other table is kept.
            if (offInfo.TagString == "name")
            {
                fInfo.Tables.Add(offInfo);
                break;
            }
        }

        return fInfo;
    }

    private FontEntry[] ReadFontCollection(byte[] fData)
    {
        if (fData.Length < 12)
        {
            return new FontEntry[0];
        }

        // The font count is at offset 8 and 4-byte offsets follow from 12; a count bigger than
        // that space allows rejects the whole collection.
        uint numFonts = ByteOrderConverter.ReadUInt32BigEndian(fData, 8);
        if (numFonts > (uint)((fData.Length - 12) / 4))
        {
            return new FontEntry[0];
        }

        List<FontEntry> fInfo = new List<FontEntry>((int)numFonts);

        for (int counter = 0; counter < numFonts; counter++)
        {
            uint fAddress = ByteOrderConverter.ReadUInt32BigEndian(fData, 12 + (counter * 4));
            if ((long)fAddress + 6 > fData.Length)
            {
                continue;
            }

            // The slice is a 12-byte header plus 16 bytes per table, e.g. 10 tables give 172
            // bytes, so ReadFontEntry sees the same layout as a single-font file.
            int fNumTables = ByteOrderConverter.ReadUInt16BigEndian(fData, (int)fAddress + 4) * 16;
            int initialLength = 12 + fNumTables;
            if ((long)fAddress + initialLength > fData.Length)
            {
                continue;
            }

            byte[] tableArr = new byte[initialLength];
            Array.Copy(fData, (int)fAddress, tableArr, 0, initialLength);

            fInfo.Add(this.ReadFontEntry(tableArr));
        }

        return fInfo.ToArray();
    }

    /// <summary>
    /// Reads the 4-byte ASCII tag and the big-endian values at bytes 8 and 12, and builds an
    /// SfntNameTable for "name" or a plain TiffTag otherwise.
    /// </summary>
    private TiffTag CreateTable(byte[] subTables)
    {
        byte[] item = new byte[4];
        Array.Copy(subTables, 0, item, 0, 4);

        string tagString = Encoding.ASCII.GetString(item, 0, 4);
        var sum = ByteOrderConverter.ReadUInt32BigEndian(subTables, 8);
        var offset = ByteOrderConverter.ReadUInt32BigEndian(subTables, 12);

        TiffTag fntEntity = null;
        if (tagString == "name")
        {
            fntEntity = new SfntNameTable(item, sum, offset);
        }
        else
        {
            fntEntity = new TiffTag(item, sum, offset);
        }

        return fntEntity;
    }
}
