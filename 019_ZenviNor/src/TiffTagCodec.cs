/*
 * Reads and writes a tag record. A fixed header points, by offsets, at a name or key-code block
 * and an optional int cache. Characters take charSize bytes: 1 means ASCII, 2 means UTF-16
 * little-endian. ReadTag reads the header, then seeks to each block from baseOffset. WriteTag
 * derives both offsets from the writer position, then writes the header, alignment padding, the
 * name bytes and the cache.
 */
using System;
using System.IO;
using System.Text;

internal sealed class TiffTagCodec
{
    private readonly long baseOffset;

    private readonly int charSize;

    public TiffTagCodec(long baseOffset, int charSize)
    {
        this.baseOffset = baseOffset;
        // Any size other than 1 or 2 throws.
        if (charSize == 1 || charSize == 2)
        {
            this.charSize = charSize;
            return;
        }

        throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923691182));
    }

    public ShapeState3 ReadTag(BinaryReader reader)
    {
        ShapeState3 state = new ShapeState3();
        state.SetLocation(ArrayIo2.dpue(reader));
        state.SetIndex(reader.ReadInt32());
        // Stored relative to baseOffset; the block is read after the header.
        int nameOffset = reader.ReadInt32();
        state.SetStyle((Brush8)reader.ReadInt32());
        state.SetBounds(RectangleIO.ReadRect(reader));
        BinaryHelpers.AlignReader(reader, 4);
        int cacheOffset = reader.ReadInt32();
        // The seeks leave the reader inside the tag's data, not after the header, so a caller must
        // reposition before reading the next tag.
        reader.BaseStream.Seek(baseOffset + nameOffset, SeekOrigin.Begin);
        // GetIndex is a character count, so 5 characters at charSize 2 read 10 bytes.
        byte[] data = reader.ReadBytes(state.GetIndex() * charSize);
        if ((state.GetStyle() & Brush8.KeyCodes) == Brush8.KeyCodes)
        {
            if (charSize == 1)
            {
                state.SetKeys(new int[data.Length]);
                for (int i = 0; i < state.GetKeys().Length; i++)
                {
                    state.GetKeys()[i] = data[i];
                }
            }
            else
            {
                state.SetKeys(new int[state.GetIndex()]);
                int keyIndex = 0;
                for (int j = 0; j < data.Length; j += 2)
                {
                    // Two-byte codes are little-endian: bytes 0x41, 0x00 give 65.
                    state.GetKeys()[keyIndex++] = (data[j] | (data[j + 1] << 8));
                }
            }
        }
        else if (charSize == 1)
        {
            state.SetName(Encoding.ASCII.GetString(data, 0, state.GetIndex()));
        }
        else
        {
            state.SetName(Encoding.Unicode.GetString(data, 0, state.GetIndex() << 1));
        }

        // This seek runs even for offset 0, but the cache is read only for a positive offset, the
        // value WriteTag writes when there is no cache.
        reader.BaseStream.Seek(baseOffset + cacheOffset, SeekOrigin.Begin);
        if (cacheOffset > 0)
        {
            // With DoubleCache the byte count doubles. Index 3 reads 24 bytes, but only the first
            // 3 ints are decoded.
            int cacheSize = (((state.GetStyle() & Brush8.DoubleCache) == Brush8.DoubleCache) ? (state.GetIndex() * 4 * 2) : (state.GetIndex() * 4));
            data = reader.ReadBytes(cacheSize);
            int[] cache = new int[state.GetIndex()];
            for (int k = 0; k < cache.Length; k++)
            {
                // BitConverter uses the machine's byte order.
                cache[k] = BitConverter.ToInt32(data, k << 2);
            }

            state.SetCache(cache);
        }

        return state;
    }

    public void WriteTag(BinaryWriter writer, ShapeState3 state)
    {
        // The index is recomputed from the name length, and a null name gives 0.
        state.SetIndex(state.GetName() == null ? 0 : state.GetName().Length);
        byte[] nameBytes = new byte[0];
        if (state.GetIndex() > 0)
        {
            if (charSize == 1)
            {
                nameBytes = Encoding.ASCII.GetBytes(state.GetName());
            }
            else
            {
                nameBytes = Encoding.Unicode.GetBytes(state.GetName());
            }
        }

        byte[] cacheBytes = null;
        int cacheSize = (((state.GetStyle() & Brush8.DoubleCache) == Brush8.DoubleCache) ? (state.GetIndex() * 4 * 2) : (state.GetIndex() * 4));
        int[] cache = state.GetCache();
        if (cache != null && cache.Length != 0 && cacheSize > 0)
        {
            cacheBytes = new byte[cacheSize];
            for (int i = 0; i < cache.Length; i++)
            {
                byte[] bytes = BitConverter.GetBytes(cache[i]);
                cacheBytes[i << 2] = bytes[0];
                cacheBytes[(i << 2) + 1] = bytes[1];
                cacheBytes[(i << 2) + 2] = bytes[2];
                cacheBytes[(i << 2) + 3] = bytes[3];
            }
        }

        // Adds 48 bytes for the header fields before the name. The offset is then raised by
        // GetPadding for 4-byte alignment, matching the AlignWriter call before the name. At
        // position 100 that gives 148 before padding.
        int nameOffset = (int)writer.BaseStream.Position + 8 + 8 + 4 + 4 + 4 + 16 + 4;
        nameOffset += BinaryHelpers.GetPadding(writer, nameOffset, 4);
        ArrayIo2.dpuf(writer, state.GetLocation());
        writer.Write(state.GetIndex());
        writer.Write(nameOffset);
        writer.Write((int)state.GetStyle());
        RectangleIO.WriteRect(writer, state.GetBounds());
        if (cacheBytes != null)
        {
            int cacheOffset = nameOffset + nameBytes.Length;
            cacheOffset += BinaryHelpers.GetPadding(writer, cacheOffset, 4);
            writer.Write(cacheOffset);
        }
        else
        {
            // Zero signals no cache, which ReadTag checks before reading one.
            writer.Write(0);
        }

        BinaryHelpers.AlignWriter(writer, 4);
        writer.Write(nameBytes, 0, nameBytes.Length);
        if (cacheBytes != null)
        {
            BinaryHelpers.AlignWriter(writer, 4);
            writer.Write(cacheBytes, 0, cacheBytes.Length);
        }
    }
}
