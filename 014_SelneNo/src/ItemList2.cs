/// <summary>
/// Presents a PSD image's flat layer array as a tree of top-level items and groups. A group is
/// stored as a run of layers that opens with a ColorPaletteObject marker and closes with a
/// PsdLayerGroup layer. FindGroupStart and FindGroupEnd pair the two by counting nesting depth, and
/// GetGroupRange and GetMarkerRange turn that pairing into [marker index, group index]. The item
/// views hide each block behind its group layer, inserts expand a group into its whole block, and
/// RemoveLayer cuts a group's or marker's whole block out. Layers are matched by GetGuid() rather
/// than by reference.
/// </summary>
internal sealed class ItemList2
{
    private readonly PsdImage image;

    internal ItemList2(PsdImage image)
    {
        if (image == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312894377));
        }

        this.image = image;
    }

    public PsdLayer[] GetItems()
    {
        // In this top-level view each group appears only as its closing group layer, with its
        // marker and contents skipped.
        return SkipMarkerBlocks(image.GetLayers());
    }

    public PsdLayer[] GetGroupItems(PsdLayerGroup group)
    {
        PsdValidation.EnsureLayerInDocument(group, image);
        // false leaves out the group's marker and group layer, so only the layers between them are
        // filtered.
        return SkipMarkerBlocks(GetGroupMembers(group, false));
    }

    public void AddItem(PsdLayer item)
    {
        // The new layers are appended, because the position is one past the last layer.
        int position = image.GetLayers().Length;
        PsdLayer[] layers = ExpandGroups(new PsdLayer[]
        {
            item
        });
        InsertLayers(image, position, layers);
    }

    public void AddItemToGroup(PsdLayerGroup group, PsdLayer item)
    {
        PsdValidation.EnsureLayerInDocument(group, image);
        // The target is the group layer's own index, the slot that closes the group's block.
        int position = IndexInContainer(group);
        PsdLayer[] layers = ExpandGroups(new PsdLayer[]
        {
            item
        });
        InsertLayers(image, position, layers);
    }

    public void InsertItemAt(int index, PsdLayer item)
    {
        PsdLayer[] items = this.GetItems();
        PsdValidation.EnsureIndexInRange(index, items.Length);
        int position;
        if (index == 0)
        {
            position = 0;
        }
        else
        {
            // If the previous item is a group, its index is that of its closing group layer, so +
            // 1 lands after the whole block.
            position = IndexInContainer(items[index - 1]) + 1;
        }

        PsdLayer[] layers = ExpandGroups(new PsdLayer[]
        {
            item
        });
        InsertLayers(image, position, layers);
    }

    public void InsertItemInGroupAt(PsdLayerGroup group, int index, PsdLayer item)
    {
        PsdValidation.EnsureLayerInDocument(group, image);
        PsdLayer[] items = this.GetGroupItems(group);
        PsdValidation.EnsureIndexInRange(index, items.Length);
        int position;
        if (index == 0)
        {
            // One past the group's marker is the first slot inside the group.
            position = GetGroupRange(group)[0] + 1;
        }
        else
        {
            position = IndexInContainer(items[index - 1]) + 1;
        }

        PsdLayer[] layers = ExpandGroups(new PsdLayer[]
        {
            item
        });
        InsertLayers(image, position, layers);
    }

    public void ClearItems()
    {
        image.SetLayers(new PsdLayer[0]);
    }

    public void ClearGroupContents(PsdLayerGroup group)
    {
        PsdValidation.EnsureLayerInDocument(group, image);
        int[] range = GetGroupRange(group);
        System.Collections.Generic.List<PsdLayer> kept = new System.Collections.Generic.List<PsdLayer>();
        PsdLayer[] layers = image.GetLayers();
        for (int index = 0; index < layers.Length; index++)
        {
            // Keeps the marker at range[0], the group layer at range[1] and every layer outside
            // them; for range [0, 5], indexes 1 to 4 are dropped.
            if (index <= range[0] || index >= range[1])
            {
                kept.Add(layers[index]);
            }
        }

        ((PsdImage)(object)group.Container).SetLayers(kept.ToArray());
    }

    public int IndexOfItem(PsdLayer item)
    {
        // This is the position among the top-level items from GetItems, which can differ from the
        // raw index that IndexInContainer returns.
        return FindIndex(this.GetItems(), item);
    }

    public int IndexOfItemInGroup(PsdLayerGroup group, PsdLayer item)
    {
        PsdValidation.EnsureLayerInDocument(group, image);
        return FindIndex(this.GetGroupItems(group), item);
    }

    public int IndexInContainer(PsdLayer item)
    {
        return FindIndex(image.GetLayers(), item);
    }

    public bool ContainsItem(PsdLayer item)
    {
        if (this.IndexOfItem(item) < 0)
        {
            return false;
        }

        return RemoveLayer(image, item);
    }

    public bool ContainsItemInGroup(PsdLayerGroup group, PsdLayer item)
    {
        PsdValidation.EnsureLayerInDocument(group, image);
        if (this.IndexOfItemInGroup(group, item) < 0)
        {
            return false;
        }

        return RemoveLayer(image, item);
    }

    internal static PsdLayer[] GetGroupMembers(PsdLayerGroup group, bool includeBounds)
    {
        int[] range = new ItemList2((PsdImage)(object)group.Container).GetGroupRange(group);
        // For range [2, 7] the members are indexes 3 to 6 (start 3, count 4); with includeBounds
        // they are 2 to 7 (start 2, count 6).
        int count = range[1] - (range[0] + 1);
        int start = range[0] + 1;
        if (includeBounds)
        {
            start--;
            count += 2;
        }

        return CopyLayers((PsdImage)(object)group.Container, start, count);
    }

    internal int[] GetGroupRange(PsdLayerGroup group)
    {
        int groupIndex = IndexInContainer(group);
        PsdLayer[] layers = image.GetLayers();
        int start = FindGroupStart(groupIndex, layers);
        return new int[]
        {
            start, groupIndex
        };
    }

    internal int[] GetMarkerRange(ColorPaletteObject marker)
    {
        int markerIndex = IndexInContainer(marker);
        PsdLayer[] layers = image.GetLayers();
        int end = FindGroupEnd(markerIndex, layers);
        return new int[]
        {
            markerIndex, end
        };
    }

    /// <summary>
    /// Scans forward from a marker: each further marker opens a nested group and raises depth, and
    /// each group layer closes one. The first group layer met at depth 0 is this marker's partner;
    /// the result is -1 when none is found.
    /// </summary>
    private static int FindGroupEnd(int markerIndex, PsdLayer[] layers)
    {
        int depth = 0;
        for (int index = markerIndex + 1; index < layers.Length; index++)
        {
            PsdLayer layer = layers[index];
            if (layer is ColorPaletteObject)
            {
                depth++;
                continue;
            }

            if (layer is PsdLayerGroup)
            {
                if (depth == 0)
                {
                    return index;
                }

                depth--;
            }
        }

        return -1;
    }

    /// <summary>
    /// Mirrors FindGroupEnd but scans backwards: a group layer means a nested group closes here and
    /// raises depth, and a marker at depth 0 is the partner. For [M0, A, M1, B, G1, G0] with G0 at
    /// index 5, G1 raises depth to 1, M1 lowers it to 0, and M0 at index 0 is returned.
    /// </summary>
    private static int FindGroupStart(int groupIndex, PsdLayer[] layers)
    {
        int depth = 0;
        for (int index = groupIndex - 1; index >= 0; index--)
        {
            PsdLayer layer = layers[index];
            if (layer is ColorPaletteObject)
            {
                if (depth == 0)
                {
                    return index;
                }

                depth--;
                continue;
            }

            if (layer is PsdLayerGroup)
            {
                depth++;
            }
        }

        return -1;
    }

    private static void InsertLayers(PsdImage target, int position, PsdLayer[] layers)
    {
        // Each layer passes EnsureNoChildIndex before any is moved, so a throw there leaves both
        // containers as they were.
        for (int index = 0; index < layers.Length; index++)
        {
            PsdValidation.EnsureNoChildIndex(layers[index], target);
        }

        for (int index = 0; index < layers.Length; index++)
        {
            PsdLayer layer = layers[index];
            if (layer.Container != null && (object)layer.Container != (object)target)
            {
                // A layer still owned by another image is first cut out of that image.
                RemoveLayer((PsdImage)(object)layer.Container, layer);
            }

            target.AddLayer(layer, position);
            // Advancing the position keeps the inserted layers in their original order.
            position++;
        }
    }

    private static PsdLayer[] ExpandGroups(PsdLayer[] layers)
    {
        System.Collections.Generic.List<PsdLayer> result = new System.Collections.Generic.List<PsdLayer>();
        for (int index = 0; index < layers.Length; index++)
        {
            PsdLayer layer = layers[index];
            PsdLayerGroup group = layer as PsdLayerGroup;
            if (group != null)
            {
                // A group is replaced by its whole block, marker and group layer included, in
                // stored order.
                result.AddRange(GetGroupMembers(group, true));
            }
            else
            {
                result.Add(layer);
            }
        }

        return result.ToArray();
    }

    private static PsdLayer[] CopyLayers(PsdImage source, int start, int count)
    {
        PsdLayer[] layers = source.GetLayers();
        PsdLayer[] result = new PsdLayer[count];
        System.Array.Copy(layers, start, result, 0, count);
        return result;
    }

    private static bool RemoveLayer(PsdImage target, PsdLayer layer)
    {
        if (layer == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312894301));
        }

        int[] range;
        PsdLayer[] layers = target.GetLayers();
        PsdLayer[] remaining;
        int index = FindIndex(layers, layer);
        if (index < 0)
        {
            return false;
        }

        // The removed span depends on the layer's kind: a group takes its marker with it, a marker
        // takes its group layer, and any other layer removes only itself.
        if (layer is PsdLayerGroup)
        {
            range = new ItemList2(target).GetGroupRange((PsdLayerGroup)layer);
        }
        else if (layer is ColorPaletteObject)
        {
            range = new ItemList2(target).GetMarkerRange((ColorPaletteObject)layer);
        }
        else
        {
            range = new int[]
            {
                index, index
            };
        }

        // With 7 layers and range [0, 5], six are removed: nothing is copied from before the
        // range, and layer 6 becomes the only remaining one.
        int removedCount = range[1] - range[0] + 1;
        remaining = new PsdLayer[layers.Length - removedCount];
        System.Array.Copy(layers, 0, remaining, 0, range[0]);
        System.Array.Copy(layers, range[1] + 1, remaining, range[0], remaining.Length - range[0]);
        target.SetLayers(remaining);
        return !(layers.Length == remaining.Length);
    }

    private static int FindIndex(PsdLayer[] layers, PsdLayer layer)
    {
        if (layer == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312894288));
        }

        for (int index = 0; index < layers.Length; index++)
        {
            // Identity is the GUID, so two different objects with equal GUIDs count as the same
            // layer.
            if (layers[index].GetGuid() == layer.GetGuid())
            {
                return index;
            }
        }

        return -1;
    }

    private static PsdLayer[] SkipMarkerBlocks(PsdLayer[] layers)
    {
        System.Collections.Generic.List<PsdLayer> result = new System.Collections.Generic.List<PsdLayer>();
        for (int index = 0; index < layers.Length; index++)
        {
            PsdLayer layer = layers[index];
            ColorPaletteObject marker = layer as ColorPaletteObject;
            if (marker != null)
            {
                int[] range = new ItemList2((PsdImage)(object)marker.Container).GetMarkerRange(marker);
                // Jumps to one before the marker's group layer, so the loop's ++ lands on that
                // group layer, which is kept. For [M0, A, G0, C] the result is [G0, C].
                index = index + (range[1] - range[0]) - 1;
            }
            else
            {
                result.Add(layer);
            }
        }

        return result.ToArray();
    }
}
