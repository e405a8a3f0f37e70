/*
 * Reads Int32 elements from one tiler layer, the pixels layer or the channels layer, chosen when
 * the reader is built. A linear position is split into a block index and an offset within that
 * block. These are then mapped onto the layer array through the base class's offset and
 * blockStride. Positions outside the valid blocks or valid pixels read as 0 unless ignoreBounds is
 * set. ReadRange, ReadAll and CopyTo all go through the indexer, so they apply the same bounds
 * rule.
 */
using System;
using System.Collections.Generic;

internal sealed class PackedIntReader : ArrayReaderBase2<IList<int>>
{
    public PackedIntReader(BlockRegion region, ImageLayer layer, Tiler tiler)
        : base(region, layer, tiler)
    {
        if (layer == ImageLayer.Pixels)
            layerData = tiler.GetPixelsLayer();
        else
            layerData = tiler.GetChannelsLayer();
    }

    public override int ElementSize { get { return sizeof(Int32); } }

    public override Type ElementType { get { return typeof(Int32); } }

    public int this[int pos]
    {
        get
        {
            // For example, with blockSize 64, position 130 is element 2 of block 2, read at offset
            // + 2 * blockStride + 2.
            blockPositionResult = pos / blockSize;
            blockElementPosResult = pos % blockSize;
            if (ignoreBounds ||
                (blockElementPosResult < validBlockPixels && blockPositionResult < validBlocks))
            {
                blockDataBase = offset + blockPositionResult * blockStride + blockElementPosResult;
                return layerData[blockDataBase];
            }

            return default(Int32);
        }
    }

    public void ReadAll(Int32[] readData)
    {
        ReadRange(0, readData, 0, readData.Length);
    }

    public void ReadRange(int lineOffset, Int32[] readData, int srcOffset, int length)
    {
        for (var i = 0; i < length; i++)
        {
            // Copies one element at a time through the indexer, so any out-of-range source
            // position writes 0 into readData.
            readData[srcOffset + i] = this[lineOffset + i];
        }
    }

    public override void CopyTo(int lineOffset, Array readData, int srcOffset, int length)
    {
        // readData must be an Int32[]; for any other array type the as cast yields null.
        ReadRange(lineOffset, readData as Int32[], srcOffset, length);
    }
}
