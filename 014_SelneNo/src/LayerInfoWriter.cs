/*
 * Holds an ordered list of binary records for a section that begins with a big-endian 32-bit byte
 * length. Read takes that length, then reads records through ResourceBlockReader until the stream
 * reaches the section end. Write emits the summed size and then each record, with two-byte padding
 * set only while writing. A per-type cache speeds up TryGetResource and is cleared whenever the
 * list changes.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;

[Configuration(FormatKind.OptIn)]
[Label]
internal sealed class LayerInfoWriter
{
    /// <summary>
    /// Maps each requested type to the first block found for it; misses are stored as null.
    /// </summary>
    private readonly Dictionary<Type, BinaryRecord> typedBlocks;

    private readonly List<BinaryRecord> resourceBlocks;

    [DefaultConstructor]
    public LayerInfoWriter()
    {
        this.resourceBlocks = new List<BinaryRecord>();
        this.typedBlocks = new Dictionary<Type, BinaryRecord>();
    }

    /// <summary>
    /// Used by Read; the list is stored as given, not copied.
    /// </summary>
    private LayerInfoWriter(List<BinaryRecord> resourceBlocks)
    {
        if (resourceBlocks == null)
        {
            throw new ArgumentNullException(nameof(resourceBlocks));
        }

        this.resourceBlocks = resourceBlocks;
        this.typedBlocks = new Dictionary<Type, BinaryRecord>();
    }

    /// <summary>
    /// Write calls this after switching every block to two-byte padding, so the length prefix is
    /// computed in that mode.
    /// </summary>
    public int GetTotalSize()
    {
        return SumSizes(this.resourceBlocks.ToArray());
    }

    [Serialized]
    public BinaryRecord[] ResourceItems
    {
        get
        {
            return this.resourceBlocks.ToArray();
        }

        // Replacing the items also clears the type cache; a null value leaves the list empty.
        set
        {
            this.typedBlocks.Clear();
            this.resourceBlocks.Clear();
            if (value != null)
            {
                this.resourceBlocks.AddRange(value);
            }
        }
    }

    /// <summary>
    /// A null array gives 0.
    /// </summary>
    public static int SumSizes(BinaryRecord[] resourceBlocks)
    {
        int res = 0;
        if (resourceBlocks != null)
        {
            foreach (var resourceBlock in resourceBlocks)
            {
                res += resourceBlock.GetSize();
            }
        }

        return res;
    }

    public static LayerInfoWriter Read(StreamContainer sc, bool skeepResourceBlocks)
    {
        if (sc == null)
        {
            throw new ArgumentNullException(nameof(sc));
        }

        // Read resource section length
        byte[] buffer = new byte[4];
        if (sc.Read(buffer) != buffer.Length)
        {
            throw new PsdImageException("Invalid Image resources length.");
        }

        int resourceSectionLength = BigEndianConverter.ReadBigEndianInt32(buffer, 0);
        // For a length of 100 read when the stream then stands at position 4, the section ends at
        // 104.
        long endPosition = sc.Position + resourceSectionLength;

        var resourceBlocks = new List<BinaryRecord>();
        // skeepResourceBlocks seeks straight to the section end and returns an empty list.
        if (skeepResourceBlocks)
        {
            sc.Seek(endPosition, SeekOrigin.Begin);

            return new LayerInfoWriter(resourceBlocks);
        }

        while (sc.Position < endPosition)
        {
            var block = ResourceBlockReader.ReadBlock(sc);
            resourceBlocks.Add(block);
        }

        // A block that reads past the section end is an error.
        if (sc.Position != endPosition)
        {
            throw new PsdImageException("Invalid Image resources length.");
        }

        return new LayerInfoWriter(resourceBlocks);
    }

    public void Write(StreamContainer destStream, int version)
    {
        if (destStream == null)
        {
            throw new ArgumentNullException(nameof(destStream));
        }

        try
        {
            foreach (var resourceBlock in resourceBlocks)
            {
                // Padding is set before the size is computed and written, and the finally block
                // resets it to None even if writing throws.
                resourceBlock.SetRecordType(BinaryRecord.BlockPadOption.TwoBytesPad);
            }

            destStream.Write(BigEndianConverter.GetBytesBigEndianInt32(GetTotalSize()));
            foreach (var resourceBlock in resourceBlocks)
            {
                resourceBlock.Write(destStream);
            }
        }
        finally
        {
            foreach (var resourceBlock in resourceBlocks)
            {
                resourceBlock.SetRecordType(BinaryRecord.BlockPadOption.None);
            }
        }
    }

    /// <summary>
    /// Finds the first block of type T or of a type derived from it. A miss is cached too, so
    /// repeated misses don't scan the list again until it changes.
    /// </summary>
    internal bool TryGetResource<T>(out T block) where T : BinaryRecord
    {
        var t = typeof(T);
        if (this.typedBlocks.TryGetValue(t, out var typedBlock))
        {
            block = typedBlock as T;
            return block != null;
        }

        block = default(T);
        foreach (var resourceBlock in this.resourceBlocks)
        {
            block = resourceBlock as T;
            if (block != null)
            {
                break;
            }
        }

        this.typedBlocks[t] = block;
        return block != null;
    }

    internal void Add(BinaryRecord resource)
    {
        if (resource == null)
        {
            throw new ArgumentNullException(nameof(resource));
        }

        this.resourceBlocks.Add(resource);
        // The cache is dropped so later lookups see the added block in file order.
        this.typedBlocks.Clear();
    }
}
