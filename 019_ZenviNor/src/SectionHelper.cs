/*
 * Keeps three kinds of image blocks (path, resource and colour) in step with a GeometryCollection.
 * CreateFromSource builds a collection from the image's path block and colour. UpdateFromSource
 * writes a collection into the blocks, then puts them back into the image's block list, replacing
 * existing blocks of each kind and appending absent ones. RemoveSectionItems strips all three
 * kinds. Every entry point except RemoveSectionItems and MergeGroups first requires an image whose
 * owner has a non-empty size.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Keeps the path, resource and colour blocks of an image in sync with a geometry collection.
/// </summary>
internal static class SectionHelper
{
    /// <summary>
    /// A path block is created when the image has none; the colour is copied only when a colour
    /// block is available.
    /// </summary>
    public static GeometryCollection CreateFromSource(ImageSource source)
    {
        ValidateSource(source);
        ZenviNor.Size size = source.GetOwner().GetSize();
        PathSource path = FindPathSource(source, true);
        PsdColorBlock colorBlock = FindColorBlock(source, true);

        GeometryCollection collection = new GeometryCollection(path, size);
        if (colorBlock != null)
        {
            collection.SetColor(colorBlock.GetColor());
        }

        return collection;
    }

    /// <summary>
    /// With createMissing false, all three blocks must already exist, because ApplyCollection calls
    /// methods on each of them directly.
    /// </summary>
    public static void UpdateFromSource(ImageSource source, GeometryCollection collection, bool createMissing)
    {
        ValidateSource(source);
        PathSource path = FindPathSource(source, createMissing);
        ResourceBlock3 resource = FindResourceBlock(source, createMissing);
        PsdColorBlock colorBlock = FindColorBlock(source, createMissing);
        ZenviNor.Size size = source.GetOwner().GetSize();

        ApplyCollection(path, resource, colorBlock, collection, size);
        ReplaceBlocks(source, path, resource, colorBlock);
    }

    public static void RemoveSectionItems(ImageSource source)
    {
        // Blocks of other kinds keep their original relative order.
        List<ChunkDescriptor> blocks = new List<ChunkDescriptor>(source.GetBlocks());
        List<ChunkDescriptor> remaining = new List<ChunkDescriptor>();

        for (int i = 0; i < blocks.Count; i++)
        {
            ChunkDescriptor block = blocks[i];
            if (!(block is PathSource) && !(block is ResourceBlock3) && !(block is PsdColorBlock))
            {
                remaining.Add(block);
            }
        }

        source.SetBlocks(remaining.ToArray());
    }

    /// <summary>
    /// Each source group becomes a new record appended to target. Its flags are one above those of
    /// target's current last record: a last value of 3 gives 4, then 5, since each appended record
    /// becomes the last one. Target must hold at least one record, or the index count − 1 throws
    /// ArgumentOutOfRangeException. The cast to ushort wraps 65535 + 1 to 0.
    /// </summary>
    public static void MergeGroups(List<TableRecordSet> source, List<TableRecordSet> target)
    {
        foreach (TableRecordSet group in source)
        {
            TableRecordSet merged = new TableRecordSet();
            merged.SetIsClosed(group.GetIsClosed());
            merged.SetKind(GroupKind.OpenSubpathLength);
            merged.SetFlags((ushort)(target[target.Count - 1].GetFlags() + 1));

            // Fragments are added to the new record in their original order.
            foreach (PointTriple point in group.GetFragments())
            {
                merged.GetFragments().Add(point);
            }

            target.Add(merged);
        }
    }

    /// <summary>
    /// The item list always begins with a header block and the collection's visibility flag,
    /// followed by each segment's entities. Each segment's flags and its descriptor's priority are
    /// set to the segment's index. For three segments this gives priorities 0, 1 and 2.
    /// </summary>
    private static void ApplyCollection(PathSource path, ResourceBlock3 resource, PsdColorBlock colorBlock, GeometryCollection collection, ZenviNor.Size size)
    {
        path.SetLength(collection.Weight());
        path.SetEnabled(collection.Filled());
        path.SetVisible(collection.Closed());
        path.SetHidden(collection.Hidden());

        List<ConfigurationSet2> descriptors = new List<ConfigurationSet2>();
        List<SerializableBlock> items = new List<SerializableBlock>();
        items.Add(new ZeroHeaderBlock((byte[])null));
        items.Add(new BooleanValue2(collection.Visible()));

        for (ushort index = 0; index < collection.Segments().Count; index++)
        {
            TableRecordSet segment = collection.Segments()[index];
            segment.SetFlags(index);
            items.AddRange(segment.ToEntities(size));

            ConfigurationSet2 descriptor = new ConfigurationSet2();
            descriptor.SetEnabled(true);
            descriptor.SetPriority(index);
            descriptors.Add(descriptor);
        }

        path.SetItems(items.ToArray());
        resource.SetDescriptors(descriptors.ToArray());
        colorBlock.SetColor(collection.Color());
    }

    /// <summary>
    /// Every block of a matching kind is replaced, not just the first one the Find methods
    /// returned. Missing kinds are appended at the end in the order path, resource, colour.
    /// </summary>
    private static void ReplaceBlocks(ImageSource source, PathSource path, ResourceBlock3 resource, PsdColorBlock colorBlock)
    {
        bool pathFound = false;
        bool resourceFound = false;
        bool colorFound = false;

        List<ChunkDescriptor> blocks = new List<ChunkDescriptor>(source.GetBlocks());
        for (int i = 0; i < blocks.Count; i++)
        {
            ChunkDescriptor block = blocks[i];
            if (block is PathSource)
            {
                blocks[i] = path;
                pathFound = true;
            }
            else if (block is ResourceBlock3)
            {
                blocks[i] = resource;
                resourceFound = true;
            }
            else if (block is PsdColorBlock)
            {
                blocks[i] = colorBlock;
                colorFound = true;
            }
        }

        if (!pathFound)
            blocks.Add(path);
        if (!resourceFound)
            blocks.Add(resource);
        if (!colorFound)
            blocks.Add(colorBlock);

        source.SetBlocks(blocks.ToArray());
    }

    /// <summary>
    /// Returns the first path block found. When none exists and creation is allowed, it returns a
    /// new ClassIdSource.
    /// </summary>
    private static PathSource FindPathSource(ImageSource source, bool createMissing)
    {
        PathSource result = null;
        foreach (ChunkDescriptor block in source.GetBlocks())
        {
            if (block is PathSource found)
            {
                result = found;
                break;
            }
        }

        if (createMissing && result == null)
            result = new ClassIdSource();

        return result;
    }

    private static ResourceBlock3 FindResourceBlock(ImageSource source, bool createMissing)
    {
        ResourceBlock3 result = null;
        foreach (ChunkDescriptor block in source.GetBlocks())
        {
            if (block is ResourceBlock3 found)
            {
                result = found;
                break;
            }
        }

        if (createMissing && result == null)
            result = new ResourceBlock3();

        return result;
    }

    private static PsdColorBlock FindColorBlock(ImageSource source, bool createMissing)
    {
        PsdColorBlock result = null;
        foreach (ChunkDescriptor block in source.GetBlocks())
        {
            if (block is PsdColorBlock found)
            {
                result = found;
                break;
            }
        }

        if (createMissing && result == null)
            result = new PsdColorBlock();

        return result;
    }

    /// <summary>
    /// An empty owner size throws the same ArgumentNullException type as a null source or owner.
    /// </summary>
    private static void ValidateSource(ImageSource source)
    {
        if (source == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923663453));

        if (source.GetOwner() == null || source.GetOwner().GetSize().IsEmpty)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923663430));
    }
}
