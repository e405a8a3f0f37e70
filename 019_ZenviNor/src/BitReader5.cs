/*
 * Reads bits most significant first from a byte range, keeping all cursor state in a
 * TileDescriptor passed by ref. OffsetY is the end offset, TileWidth is the next byte to load,
 * TileHeight is a 16-bit window over the last two bytes, and TileDepth is the count of unread
 * bits. LoadBlock must run first; the other readers are built on ReadBit.
 */
using System.Collections.Generic;

internal sealed class BitReader5
{
    /// <summary>
    /// Starts a block with the read position at offset, the end at offset + length, an empty window
    /// and no pending bits, so the first ReadBit loads a byte.
    /// </summary>
    public static void LoadBlock(ref TileDescriptor tile, byte[] data, int offset, int length)
    {
        TileDescriptor current = tile;
        int start = offset;
        current.SetOffsetX(start);
        tile.SetOffsetY(offset + length);
        tile.SetTileWidth(offset);
        tile.SetTileHeight(0);
        tile.SetTileDepth(0);
        tile.SetPixelData(data);
    }

    public static int ReadBits(ref TileDescriptor tile, uint count)
    {
        int num = 0;
        // Counts down from count - 1, and the unsigned wrap past zero ends the loop. For count 3,
        // bits 1,0,1 give 5; count 0 returns 0 at once.
        for (uint num2 = count - 1; num2 < count; num2--)
        {
            num |= ReadBit(ref tile) << (int)num2;
        }
        return num;
    }

    public static int ReadBit(ref TileDescriptor tile)
    {
        if (tile.GetTileDepth() == 0)
        {
            FillBuffer(ref tile);
        }
        TileDescriptor current = tile;
        int depth = current.GetTileDepth();
        current.SetTileDepth(depth - 1);
        // After the decrement, the bit at the new TileDepth is the next unread bit in the low
        // byte.
        return tile.GetTileHeight() >> tile.GetTileDepth() & 1;
    }

    /// <summary>
    /// Drops pending bits to reach a byte boundary. If the last byte was 0xFF, the byte after it is
    /// also consumed, and false means the data ended there.
    /// </summary>
    public static bool TryReadMarker(ref TileDescriptor tile)
    {
        tile.SetTileDepth(0);
        if ((tile.GetTileHeight() & 0xFF) != 255)
        {
            return true;
        }
        if (!FillBuffer(ref tile))
        {
            return false;
        }
        tile.SetTileDepth(0);
        return true;
    }

    public static long GetBytesConsumed(TileDescriptor tile)
    {
        // With OffsetX at the block start, this is the number of bytes loaded so far.
        return tile.GetTileWidth() - tile.GetOffsetX();
    }

    /// <summary>
    /// Walks from the entry's node up to the root, then back down. Each node's Index is raised to
    /// at least its parent's value; then each 0 bit raises the value and a 1 bit fixes Depth at it,
    /// stopping at Depth or limit. Returns 1 when the entry's Depth ends below limit.
    /// </summary>
    public static int DecodeTreeEntry(ref TileDescriptor tile, ref ImageFileInfo info, uint index, int limit)
    {
        Stack<TreeNode11> stack = new Stack<TreeNode11>();
        TreeNode11 node = info.GetTileBlocks()[(int)index];
        while (node.GetParent() != null)
        {
            stack.Push(node);
            node = node.GetParent();
        }
        int value = 0;
        while (true)
        {
            if (value > node.GetIndex())
            {
                node.SetIndex(value);
            }
            else
            {
                value = node.GetIndex();
            }
            while (value < limit && value < node.GetDepth())
            {
                if (ReadBits(ref tile, 1u) != 0)
                {
                    node.SetDepth(value);
                }
                else
                {
                    value++;
                }
            }
            node.SetIndex(value);
            if (stack.Count == 0)
            {
                break;
            }
            node = stack.Pop();
        }
        if (node.GetDepth() >= limit)
        {
            return 0;
        }
        return 1;
    }

    /// <summary>
    /// Decodes a variable-length code: 0 gives 1 and 10 gives 2. 11 plus 2 bits n gives 3 + n; 1111
    /// plus 5 bits m gives 6 + m; if those 5 bits are all ones, 7 more bits are added to 37. For
    /// example, 1111 00010 gives 8.
    /// </summary>
    public static int ReadDistanceCode(ref TileDescriptor tile)
    {
        if (ReadBits(ref tile, 1u) == 0)
        {
            return 1;
        }
        if (ReadBits(ref tile, 1u) == 0)
        {
            return 2;
        }
        int num = ReadBits(ref tile, 2u);
        if (num != 3)
        {
            return 3 + num;
        }
        int num3 = ReadBits(ref tile, 5u);
        if (num3 != 31)
        {
            return 6 + num3;
        }
        return 37 + ReadBits(ref tile, 7u);
    }

    /// <summary>
    /// Counts 1 bits up to the first 0. Past the data end bits read as 0, so the loop stops there.
    /// </summary>
    public static uint ReadUnary(ref TileDescriptor tile)
    {
        uint num = 0u;
        while (ReadBits(ref tile, 1u) != 0)
        {
            num++;
        }
        return num;
    }

    /// <summary>
    /// Shifts the window one byte left, keeping 16 bits. After a 0xFF byte only 7 bits are offered,
    /// skipping the new byte's top bit. At the end of data the low byte stays 0 and false is
    /// returned.
    /// </summary>
    private static bool FillBuffer(ref TileDescriptor tile)
    {
        tile.SetTileHeight((tile.GetTileHeight() << 8) & 0xFFFF);
        tile.SetTileDepth(tile.GetTileHeight() == 65280 ? 7 : 8);
        if (tile.GetTileWidth() >= tile.GetOffsetY())
        {
            return false;
        }
        TileDescriptor target = tile;
        int arg = target.GetTileHeight();
        byte[] data = tile.GetPixelData();
        TileDescriptor cursor = tile;
        int position = cursor.GetTileWidth();
        cursor.SetTileWidth(position + 1);
        target.SetTileHeight(arg | data[position]);
        return true;
    }
}
