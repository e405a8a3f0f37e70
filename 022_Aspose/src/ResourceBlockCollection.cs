/*
 * Holds the ordered resource blocks of an image's resource section. It reads them from a stream
 * after a 4-byte big-endian length and writes them back after their total size. TryGetBlock finds
 * the first block of a requested type and caches the result per type, misses included; SetBlocks
 * and AddBlock clear that cache. While writing, WriteTo puts every block in the cached state and
 * every XMP block in save mode, and restores both afterwards.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Resources;
using Aspose.PSD.ImageLoadOptions;

internal sealed class ResourceBlockCollection
{
    /// <summary>
    /// Keyed by the requested type. Misses are cached as null until the blocks are replaced or a
    /// block is added.
    /// </summary>
    private readonly Dictionary<Type, ResourceBlock> blockCache;
    private readonly List<ResourceBlock> blocks;

    public ResourceBlockCollection()
    {
        this.blocks = new List<ResourceBlock>();
        this.blockCache = new Dictionary<Type, ResourceBlock>();
    }

    /// <summary>
    /// Stores the given list itself, so this collection and the caller share its contents.
    /// </summary>
    private ResourceBlockCollection(List<ResourceBlock> blocks)
    {
        if (blocks == null)
        {
            throw new ArgumentNullException(nameof(blocks));
        }

        this.blocks = blocks;
        this.blockCache = new Dictionary<Type, ResourceBlock>();
    }

    public int GetTotalSize()
    {
        return ComputeTotalSize(this.blocks.ToArray());
    }

    public ResourceBlock[] GetBlocks()
    {
        // Returns a copy, so changing the array does not change the collection.
        return this.blocks.ToArray();
    }

    /// <summary>
    /// A null value leaves the collection empty.
    /// </summary>
    public void SetBlocks(ResourceBlock[] value)
    {
        this.blockCache.Clear();
        this.blocks.Clear();
        if (value != null)
        {
            this.blocks.AddRange(value);
        }
    }

    public static int ComputeTotalSize(ResourceBlock[] blocks)
    {
        var result = 0;
        if (blocks != null)
        {
            foreach (ResourceBlock block in blocks)
            {
                result += block.Size;
            }
        }

        return result;
    }

    public static ResourceBlockCollection ReadFrom(StreamContainer streamContainer, PsdLoadSettings settings)
    {
        if (streamContainer == null)
        {
            throw new ArgumentNullException("streamContainer");
        }

        // The section starts with a 4-byte big-endian length that excludes the length field, so
        // end is measured from the position after it.
        var length = new byte[4];
        if (streamContainer.Read(length) != length.Length)
        {
            throw new PsdImageException("Resource section length must be at least 4 bytes long");
        }

        int integer = BigEndianConverter.ReadInt32(length, 0);
        long end = streamContainer.Position + integer;
        var blocks = new List<ResourceBlock>();

        // In MetadataEdit mode the bounds of the whole section, length field included, are
        // recorded and the blocks are then read. Any mode other than Default skips the section and
        // returns an empty collection.
        if (settings.ReadOnlyKind() == ReadOnlyMode.MetadataEdit)
        {
            settings.SetResourceSectionBounds(new Pair<long, int>(streamContainer.Position - 4L, integer + 4));
        }
        else if (settings.ReadOnlyKind() != ReadOnlyMode.Default)
        {
            streamContainer.Seek(end, SeekOrigin.Begin);
            return new ResourceBlockCollection(blocks);
        }

        // Blocks are read until the position reaches end; a last block that runs past end makes
        // the check below throw.
        while (streamContainer.Position < end)
        {
            ResourceBlock block = ResourceBlockFactory2.ReadBlock(streamContainer);
            blocks.Add(block);
        }

        if (streamContainer.Position != end)
        {
            throw new PsdImageException("Can't read resource blocks correctly, format issue");
        }

        return new ResourceBlockCollection(blocks);
    }

    public void WriteTo(StreamContainer stream, int section)
    {
        using (ExportScopeFactory.Enter())
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            try
            {
                XmpResource xmpres;
                // Every block is marked cached and every XMP block put in save mode before the
                // total size is computed and written.
                foreach (ResourceBlock item in this.blocks)
                {
                    xmpres = item as XmpResource;
                    if (xmpres != null)
                    {
                        xmpres.SetSaveMode(true);
                    }

                    item.SetBlockState(ResourceBlock.ResourceBlockState.Cached);
                }

                stream.Write(BigEndianConverter.ToBytes(this.GetTotalSize()));
                foreach (ResourceBlock block in this.blocks)
                {
                    block.Save(stream);

                    xmpres = block as XmpResource;
                    // Each XMP block leaves save mode right after it is saved; the finally block
                    // repeats this for all blocks.
                    if (xmpres != null)
                    {
                        xmpres.SetSaveMode(false);
                    }
                }
            }
            finally
            {
                // Blocks return to the normal state, and XMP blocks leave save mode, even when saving
                // throws.
                foreach (ResourceBlock item2 in this.blocks)
                {
                    XmpResource xmp2 = item2 as XmpResource;
                    if (xmp2 != null)
                    {
                        xmp2.SetSaveMode(false);
                    }

                    item2.SetBlockState(ResourceBlock.ResourceBlockState.Normal);
                }
            }
        }
    }

    /// <summary>
    /// Returns the first block in list order that is a T, subclasses of T included; a cached miss
    /// returns false without scanning.
    /// </summary>
    internal bool TryGetBlock<T>(out T block) where T : ResourceBlock
    {
        Type type = typeof(T);
        ResourceBlock tmp;

        if (this.blockCache.TryGetValue(type, out tmp))
        {
            block = tmp as T;
            return block != null;
        }

        block = null;

        foreach (ResourceBlock item in this.blocks)
        {
            block = item as T;

            if (block != null)
            {
                break;
            }
        }

        this.blockCache[type] = block;
        return block != null;
    }

    internal void AddBlock(ResourceBlock item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(nameof(item));
        }

        this.blocks.Add(item);
        // The cache is dropped so later lookups see the added block in list order.
        this.blockCache.Clear();
    }
}
