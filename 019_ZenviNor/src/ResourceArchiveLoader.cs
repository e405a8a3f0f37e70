/*
 * Finds binary archives and turns each one into lists of data blocks. LoadSystemArchives points
 * LoadFromDirectory at a folder, and that method parses every file in turn. ParseArchive picks a
 * single-entry or a collection layout from the first four bytes, reads only the 16-byte block
 * headers, and then copies each block's bytes from the full archive into the block. Block offsets
 * are therefore taken relative to the whole archive, even for entries inside a collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

internal sealed class ResourceArchiveLoader
{
    internal ObjectReactorList[] LoadSystemArchives()
    {
        // The folder is a named subfolder of the system folder's parent.
        string path = Path.Combine(Directory.GetParent(Environment.GetFolderPath(Environment.SpecialFolder.System)).FullName, ResourceStrings2.GetString(-923709106));
        return this.LoadFromDirectory(path);
    }

    internal ObjectReactorList[] LoadFromDirectory(string path)
    {
        List<ObjectReactorList> result = new List<ObjectReactorList>();
        // A missing directory gives an empty array; each file is read whole, so a file that cannot
        // be read throws.
        if (Directory.Exists(path))
        {
            ResourceArchiveLoader fontReader = new ResourceArchiveLoader();
            foreach (string file in Directory.GetFiles(path))
            {
                result.AddRange(fontReader.ParseArchive(File.ReadAllBytes(file)));
            }
        }
        return result.ToArray();
    }

    internal ObjectReactorList[] ParseArchive(byte[] data)
    {
        ObjectReactorList[] fonts = new ObjectReactorList[0];
        if (data != null)
        {
            // Input of four bytes or fewer, or input with neither signature nor the collection
            // tag, yields an empty array.
            if (data.Length > 4)
            {
                uint signature1 = BigEndianConverter.ReadUInt32BigEndian(data, 0);

                if (signature1 == 65536 || signature1 == 1330926671)
                {
                    fonts = new ObjectReactorList[]
                    {
                            ReadSingleFont(data)
                    };
                }
                else if (Encoding.ASCII.GetString(data, 0, 4) == ResourceStrings2.GetString(-923521360)) // font collection
                {
                    fonts = ReadFontCollection(data);
                }
            }
        }

        // copy the data of each found block
        foreach (ObjectReactorList f in fonts)
        {
            foreach (DataBlock7 block in f.Items)
            {
                // The sum is taken as long so that a large offset plus length cannot wrap. Blocks
                // that reach past the data, or that have a zero offset or length, get no payload.
                if (block.GetOffset() > 0 && block.GetLength() > 0
                    && (long)block.GetOffset() + (long)block.GetLength() <= data.LongLength)
                {
                    block.SetPayload(new byte[block.GetLength()]);
                    Array.Copy(data, block.GetOffset(), block.GetPayload(), 0, block.GetLength());
                    block.OnReset();
                }
            }
        }

        return fonts;
    }

    private ObjectReactorList ReadSingleFont(byte[] data)
    {
        ObjectReactorList result = new ObjectReactorList();
        // The block count sits at byte 4 and the 16-byte block records start at byte 12, so record
        // 2 spans bytes 44 to 59; a record that runs past the end stops the scan.
        if (data.Length < 6)
            return result;
        ushort blocksNumber = BigEndianConverter.ReadUInt16BigEndian(data, 4);

        byte[] headerData = new byte[16];
        for (ushort blockIndex = 0; blockIndex < blocksNumber; blockIndex++)
        {
            if (12 + blockIndex * 16 + 16 > data.Length)
                break;
            Array.Copy(data, 12 + blockIndex * 16, headerData, 0, 16);

            DataBlock7 dataBlock = this.ReadBlockHeader(headerData);
            // Only the first block whose tag matches is kept, so the result holds at most one
            // block.
            if (dataBlock.GetText() == ResourceStrings2.GetString(-923301175))
            {
                result.Items.Add(dataBlock);
                break;
            }
        }

        return result;
    }

    private ObjectReactorList[] ReadFontCollection(byte[] data)
    {
        if (data.Length < 12)
            return new ObjectReactorList[0];
        uint numberOfFonts = BigEndianConverter.ReadUInt32BigEndian(data, 8);
        // Rejects a count larger than the number of 4-byte offset entries that fit after the
        // header; for example, 40 bytes allow at most 7.
        if (numberOfFonts > (uint)((data.Length - 12) / 4))
            return new ObjectReactorList[0];
        ObjectReactorList[] fonts = new ObjectReactorList[numberOfFonts];

        for (int fontIndex = 0; fontIndex < numberOfFonts; fontIndex++)
        {
            uint fontOffset = BigEndianConverter.ReadUInt32BigEndian(data, 12 + fontIndex * 4);

            // Because data.Length fits in an int, passing this test also keeps the later int cast
            // of fontOffset from overflowing; an out-of-range entry gets an empty list.
            if ((long)fontOffset + 6 > data.Length)
            {
                fonts[fontIndex] = new ObjectReactorList();
                continue;
            }

            int dataLength = 12 + BigEndianConverter.ReadUInt16BigEndian(data, (int)fontOffset + 4) * 16; // header length plus 16 bytes for each block

            if ((long)fontOffset + dataLength > data.Length)
            {
                fonts[fontIndex] = new ObjectReactorList();
                continue;
            }

            // Only the header and the block records are copied; block contents are copied later in
            // ParseArchive from the full data.
            byte[] fontData = new byte[dataLength];
            Array.Copy(data, (int)fontOffset, fontData, 0, dataLength);
            fonts[fontIndex] = this.ReadSingleFont(fontData);
        }

        return fonts;
    }

    private DataBlock7 ReadBlockHeader(byte[] dataBlock)
    {
        // The tag comes from bytes 0-3 as ASCII, the offset from bytes 8-11 and the size from
        // bytes 12-15, both big-endian; bytes 4-7 are not read.
        byte[] tag = new byte[4];
        Array.Copy(dataBlock, 0, tag, 0, 4);
        string type = Encoding.ASCII.GetString(tag, 0, 4);
        uint rawDataOffset = BigEndianConverter.ReadUInt32BigEndian(dataBlock, 8);
        uint rawDataSize = BigEndianConverter.ReadUInt32BigEndian(dataBlock, 12);

        DataBlock7 result = null;

        if (type == ResourceStrings2.GetString(-923301175))
        {
            result = new NameTableProcessor(tag, rawDataOffset, rawDataSize);
        }
        else
        {
            result = new DataBlock7(tag, rawDataOffset, rawDataSize);
        }
        return result;
    }
}
