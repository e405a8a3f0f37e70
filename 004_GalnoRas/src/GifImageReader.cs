/*
 * Walks a GIF stream block by block, skipping image data and most extensions and capturing
 * application extensions as Packet2 records. The walk stops at the trailer, whose offset it keeps.
 * WriteXmpData uses that offset to place new blocks, and WriteFrameData deletes a captured
 * packet's range. All access goes through ActiveStream() and GetConverter().
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using GalnoRas.Metadata.Exceptions;

/// <summary>
/// Gif file editor.
/// </summary>
internal class GifImageReader : ByteOrderedReader
{
    internal static readonly Encoding DefaultEncoding = Encoding.UTF8;

    /// <summary>
    /// SetVersion receives the trailer's own offset. An unknown label, or reaching the end with no
    /// trailer, throws InvalidFormatException.
    /// </summary>
    internal NameIndex ReadInfo()
    {
        NameIndex index = new NameIndex();
        index.SetContext(ReadHeader());
        SkipColorTable(index.GetContext().Kind());
        while (ActiveStream().Position < ActiveStream().Length)
        {
            switch (ActiveStream().ReadByte())
            {
                // 33 introduces an extension, whose label byte follows.
                case 33:
                    switch (ActiveStream().ReadByte())
                    {
                        case 249:
                            SkipGraphicControlExtension();
                            break;
                        case 254:
                            SkipCommentExtension();
                            break;
                        case 1:
                            SkipPlainTextExtension();
                            break;
                        case 255:
                            index.GetItems().Add(ReadApplicationExtension());
                            break;
                        default:
                            throw new InvalidFormatException("Unknown extension label");
                    }
                    break;
                case 59:
                    index.SetVersion(ActiveStream().Position - 1L);
                    return index;
                case 44:
                    SkipImageDescriptor();
                    break;
                default:
                    throw new InvalidFormatException("Unknown block label");
            }
        }
        throw new InvalidFormatException("Could not find the gif file trailer block");
    }

    internal StyleRecord ReadHeader()
    {
        StyleRecord header = new StyleRecord();
        // The absolute seek past the signature lets ReadInfo work from any stream position. Kind
        // receives the packed byte whose flags drive the global color table skip.
        ActiveStream().Seek(3L, SeekOrigin.Begin);
        header.FamilyName(GetConverter().ReadString(ActiveStream(), 3));
        header.Weight(GetConverter().ReadUInt16(ActiveStream(), 2));
        header.Width(GetConverter().ReadUInt16(ActiveStream(), 2));
        header.Kind((byte)ActiveStream().ReadByte());
        header.Flags((byte)ActiveStream().ReadByte());
        header.Level((byte)ActiveStream().ReadByte());
        return header;
    }

    protected virtual byte[] ReadDataBlock(string title)
    {
        return ReadSubBlocks();
    }

    /// <summary>
    /// MoveTail gets the trailer offset and that offset plus the summed lengths. The blocks are
    /// then written back to back from the trailer offset, so blocks of 10 and 20 bytes fill 30
    /// bytes.
    /// </summary>
    protected void WriteXmpData(byte[][] blocks)
    {
        NameIndex index = ReadInfo();
        int totalLength = 0;
        for (int i = 0; i < blocks.Length; i++)
        {
            totalLength += blocks[i].Length;
        }
        GetConverter().MoveTail(ActiveStream(), index.GetVersion(), index.GetVersion() + totalLength, 16);
        ActiveStream().Seek(index.GetVersion(), SeekOrigin.Begin);
        for (int j = 0; j < blocks.Length; j++)
        {
            byte[] block = blocks[j];
            ActiveStream().Write(block, 0, block.Length);
        }
    }

    /// <summary>
    /// End is a length counted from Start, as ReadApplicationExtension sets it.
    /// </summary>
    protected void WriteFrameData(Packet2 packet)
    {
        GetConverter().DeleteRange(ActiveStream(), packet.Start(), packet.End());
    }

    /// <summary>
    /// Bit 0x80 flags a table of 3 × 2^(N+1) bytes, where N is the low three bits; flags 0xF7 give
    /// 3 × 256 = 768 bytes.
    /// </summary>
    private void SkipColorTable(byte flags)
    {
        if ((flags & 128) != 0)
        {
            ActiveStream().Seek(3L * (long)Math.Pow(2.0, (double)(flags & 7) + 1.0), SeekOrigin.Current);
        }
    }

    /// <summary>
    /// Skips position and size (8 bytes), any local color table, the LZW code size byte, then the
    /// data sub-blocks.
    /// </summary>
    private void SkipImageDescriptor()
    {
        ActiveStream().Seek(8L, SeekOrigin.Current);
        byte flags = (byte)ActiveStream().ReadByte();
        SkipColorTable(flags);
        ActiveStream().Seek(1L, SeekOrigin.Current);
        SkipSubBlocks();
    }

    private void SkipGraphicControlExtension()
    {
        ActiveStream().Seek(6L, SeekOrigin.Current);
    }

    private void SkipCommentExtension()
    {
        SkipSubBlocks();
    }

    private void SkipPlainTextExtension()
    {
        ActiveStream().Seek(13L, SeekOrigin.Current);
        SkipSubBlocks();
    }

    /// <summary>
    /// Start backs up over the introducer and label, which were already read. The identifier (8
    /// bytes) and code (3 bytes) are read at fixed sizes whatever the size byte says. End becomes
    /// the span through the terminator: with one 5-byte sub-block, 2+1+11+6+1 = 21.
    /// </summary>
    private Packet2 ReadApplicationExtension()
    {
        Packet2 packet = new Packet2();
        packet.Start(ActiveStream().Position - 2L);
        packet.Length(ActiveStream().ReadByte());
        packet.Title(GetConverter().ReadString(ActiveStream(), 8));
        packet.Data(GetConverter().ReadBytes(ActiveStream(), 3));
        packet.Payload(ReadDataBlock(packet.Title()));
        packet.End(ActiveStream().Position - packet.Start());
        return packet;
    }

    /// <summary>
    /// At end of stream, ReadByte's -1 casts to 255, so seeking continues past the end until the
    /// position check throws.
    /// </summary>
    private void SkipSubBlocks()
    {
        byte size = (byte)ActiveStream().ReadByte();
        while (size > 0)
        {
            ActiveStream().Seek(size, SeekOrigin.Current);
            size = (byte)ActiveStream().ReadByte();
            if (ActiveStream().Position > ActiveStream().Length)
            {
                throw new InvalidFormatException("Xmp file section is corrupted.");
            }
        }
    }

    private byte[] ReadSubBlocks()
    {
        List<byte[]> list = new List<byte[]>();
        byte size;
        for (size = (byte)ActiveStream().ReadByte(); size > 0; size = (byte)ActiveStream().ReadByte())
        {
            byte[] block = GetConverter().ReadBytes(ActiveStream(), size);
            list.Add(block);
        }
        return ByteArrayUtilities.ccgk(list);
    }
}
