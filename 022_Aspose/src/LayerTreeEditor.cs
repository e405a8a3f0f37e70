/*
 * Edits a PSD image's flat layer array as if it were a tree. A group occupies a run: a
 * SectionDividerLayer at the lower index, its children, then the LayerGroup closing it at the
 * higher index. Flat views hide each run's divider and children but keep its LayerGroup, so a
 * group shows as one entry. Insertion expands any group into its full run so its contents move
 * with it, and removal cuts the whole run. Layers are matched by their avgu() value.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers;

internal sealed class LayerTreeEditor
{
    private readonly PsdImage image;

    internal LayerTreeEditor(PsdImage image)
    {
        if (image == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109658609));
        }

        this.image = image;
    }

    public Layer[] GetFlatLayers()
    {
        return CollapseGroups(this.image.Layers);
    }

    public Layer[] GetGroupLayers(LayerGroup group)
    {
        LayerValidation.ValidateLayerGroup(group, this.image);
        return CollapseGroups(GetGroupContents(group, false));
    }

    public void AddLayer(Layer layer)
    {
        // Appending uses the top-level array length as the index, so a layer or a group's whole
        // run lands at the end.
        int index = this.image.Layers.Length;
        Layer[] single = new Layer[1];
        single[0] = layer;
        Layer[] expanded = ExpandGroups(single);
        InsertLayers(this.image, index, expanded);
    }

    public void AddLayerToGroup(LayerGroup group, Layer layer)
    {
        LayerValidation.ValidateLayerGroup(group, this.image);
        // The group's own top-level index is that of its closing LayerGroup. Inserting there
        // places the new layer just before it, as the group's last child.
        int index = this.GetTopLevelIndex(group);
        Layer[] single = new Layer[1];
        single[0] = layer;
        Layer[] expanded = ExpandGroups(single);
        InsertLayers(this.image, index, expanded);
    }

    public void InsertLayer(int position, Layer layer)
    {
        Layer[] layers = this.GetFlatLayers();
        LayerValidation.ValidateIndex(position, layers.Length);
        int index;
        // The position counts entries in the flat view. Position 0 goes to the array's start.
        // Otherwise the new layer goes right after the previous visible entry; when that entry is
        // a group, its index is its closing layer, so the new layer lands after the whole run.
        if (position == 0)
        {
            index = 0;
        }
        else
        {
            index = this.GetTopLevelIndex(layers[position - 1]) + 1;
        }

        Layer[] single = new Layer[1];
        single[0] = layer;
        Layer[] expanded = ExpandGroups(single);
        InsertLayers(this.image, index, expanded);
    }

    public void InsertLayerIntoGroup(LayerGroup group, int position, Layer layer)
    {
        LayerValidation.ValidateLayerGroup(group, this.image);
        Layer[] layers = this.GetGroupLayers(group);
        LayerValidation.ValidateIndex(position, layers.Length);
        int index;
        if (position == 0)
        {
            // Position 0 inside a group means directly after the group's divider, which is the
            // first child slot.
            index = GetGroupBounds(group)[0] + 1;
        }
        else
        {
            index = this.GetTopLevelIndex(layers[position - 1]) + 1;
        }

        Layer[] single = new Layer[1];
        single[0] = layer;
        Layer[] expanded = ExpandGroups(single);
        InsertLayers(this.image, index, expanded);
    }

    public void ClearLayers()
    {
        // The array is simply replaced with an empty one.
        this.image.Layers = new Layer[0];
    }

    public void RemoveGroupKeepChildren(LayerGroup group)
    {
        LayerValidation.ValidateLayerGroup(group, this.image);
        int[] bounds = GetGroupBounds(group);
        List<Layer> list = new List<Layer>();
        Layer[] layers = this.image.Layers;
        for (int i = 0; i < layers.Length; i++)
        {
            // Entries at or before the divider and at or after the closing group layer are kept.
            // Only the layers strictly between them are dropped, and the result is stored into the
            // group's container image.
            if (i <= bounds[0] || i >= bounds[1])
            {
                list.Add(layers[i]);
            }
        }

        ((PsdImage)group.Container).Layers = list.ToArray();
    }

    public int GetLayerIndex(Layer layer)
    {
        return IndexOf(this.GetFlatLayers(), layer);
    }

    public int GetLayerIndexInGroup(LayerGroup group, Layer layer)
    {
        LayerValidation.ValidateLayerGroup(group, this.image);
        return IndexOf(this.GetGroupLayers(group), layer);
    }

    public int GetTopLevelIndex(Layer layer)
    {
        return IndexOf(this.image.Layers, layer);
    }

    public bool RemoveLayer(Layer layer)
    {
        // Membership is checked in the flat view, so a layer nested inside a group is not found
        // here and the method returns false.
        int index = this.GetLayerIndex(layer);
        if (index < 0)
        {
            return false;
        }

        return RemoveFrom(this.image, layer);
    }

    public bool RemoveLayerFromGroup(LayerGroup group, Layer layer)
    {
        LayerValidation.ValidateLayerGroup(group, this.image);
        int index = this.GetLayerIndexInGroup(group, layer);
        if (index < 0)
        {
            return false;
        }

        return RemoveFrom(this.image, layer);
    }

    internal static Layer[] GetGroupContents(LayerGroup group, bool includeBounds)
    {
        int[] bounds = new LayerTreeEditor((PsdImage)group.Container).GetGroupBounds(group);
        // A group with no matching divider yields no contents.
        if (bounds[0] == -1 || bounds[1] == -1)
        {
            return new Layer[0];
        }

        // Without the bounds, the slice holds the layers strictly between divider and group. For
        // layers [D0, a, D1, b, G1, G0] and group G0 with bounds [0,5], the slice starts at 1 with
        // count 4, giving a, D1, b, G1. With the bounds it starts at 0 with count 6.
        int count = bounds[1] - (bounds[0] + 1);
        int start = bounds[0] + 1;
        if (includeBounds)
        {
            start--;
            count += 2;
        }

        return CopyLayers((PsdImage)group.Container, start, count);
    }

    internal int[] GetGroupBounds(LayerGroup group)
    {
        int groupIndex = this.GetTopLevelIndex(group);
        Layer[] layers = this.image.Layers;
        // The start is found by scanning back from the group, so the bounds are [divider index,
        // group index]. If no divider matches, the start is -1.
        int start = FindSectionStart(groupIndex, layers);
        int[] bounds = new int[2];
        bounds[0] = start;
        bounds[1] = groupIndex;
        return bounds;
    }

    internal int[] GetSectionBounds(SectionDividerLayer divider)
    {
        int dividerIndex = this.GetTopLevelIndex(divider);
        Layer[] layers = this.image.Layers;
        int end = FindGroupEnd(dividerIndex, layers);
        int[] bounds = new int[2];
        bounds[0] = dividerIndex;
        bounds[1] = end;
        return bounds;
    }

    /// <summary>
    /// The scan runs forward. Each divider opens a nested level, and each group closes one level
    /// or, at depth 0, is the matching end. For [D0, a, D1, b, G1, G0] starting at D0, D1 raises
    /// the depth to 1, G1 lowers it to 0, and G0 is returned as 5. If nothing matches, the result
    /// is -1.
    /// </summary>
    private static int FindGroupEnd(int start, Layer[] layers)
    {
        int depth = 0;
        for (int i = start + 1; i < layers.Length; i++)
        {
            Layer layer = layers[i];
            if (layer is SectionDividerLayer)
            {
                depth++;
            }
            else if (layer is LayerGroup)
            {
                if (depth == 0)
                {
                    return i;
                }

                depth--;
            }
        }

        return -1;
    }

    /// <summary>
    /// This mirrors FindGroupEnd backwards: groups open nested levels, and the first divider found
    /// at depth 0 is the matching start.
    /// </summary>
    private static int FindSectionStart(int end, Layer[] layers)
    {
        int depth = 0;
        for (int i = end - 1; i >= 0; i--)
        {
            Layer layer = layers[i];
            if (layer is SectionDividerLayer)
            {
                if (depth == 0)
                {
                    return i;
                }

                depth--;
            }
            else if (layer is LayerGroup)
            {
                depth++;
            }
        }

        return -1;
    }

    private static void InsertLayers(PsdImage target, int index, Layer[] layers)
    {
        // Every layer is validated before any is moved, so a rejected layer throws before the
        // image changes.
        for (int i = 0; i < layers.Length; i++)
        {
            Layer layer = layers[i];
            LayerValidation.ValidateLayer(layer, target);
        }

        for (int j = 0; j < layers.Length; j++)
        {
            Layer layer = layers[j];
            // A layer that belongs to another image is first cut out of that image. The running
            // index keeps the inserted layers in their given order.
            if (layer.Container != null && layer.Container != target)
            {
                RemoveFrom((PsdImage)layer.Container, layer);
            }

            target.anrk(layer, index);
            index++;
        }
    }

    private static Layer[] ExpandGroups(Layer[] layers)
    {
        List<Layer> list = new List<Layer>();
        for (int i = 0; i < layers.Length; i++)
        {
            Layer layer = layers[i];
            LayerGroup layerGroup = layer as LayerGroup;
            if (layerGroup != null)
            {
                // A group is replaced by its full run, divider and group included, so inserting it
                // carries all its children.
                list.AddRange(GetGroupContents(layerGroup, true));
            }
            else
            {
                list.Add(layer);
            }
        }

        return list.ToArray();
    }

    private static Layer[] CopyLayers(PsdImage source, int start, int count)
    {
        Layer[] layers = source.Layers;
        Layer[] result = new Layer[count];
        Array.Copy(layers, start, result, 0, count);
        return result;
    }

    private static bool RemoveFrom(PsdImage target, Layer layer)
    {
        if (layer == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109658397));
        }

        Layer[] layers = target.Layers;
        int index = IndexOf(layers, layer);
        if (index < 0)
        {
            return false;
        }

        int[] bounds;
        if (layer is LayerGroup)
        {
            // Removing a group or divider cuts the whole run from divider to group, and any other
            // layer removes just itself. For bounds [0,5] in six layers, removedCount is 6 and the
            // array becomes empty.
            bounds = new LayerTreeEditor(target).GetGroupBounds((LayerGroup)layer);
        }
        else if (layer is SectionDividerLayer)
        {
            bounds = new LayerTreeEditor(target).GetSectionBounds((SectionDividerLayer)layer);
        }
        else
        {
            int[] single = new int[2];
            single[0] = index;
            single[1] = index;
            bounds = single;
        }

        int removedCount = bounds[1] - bounds[0] + 1;
        Layer[] result = new Layer[layers.Length - removedCount];
        Array.Copy(layers, 0, result, 0, bounds[0]);
        Array.Copy(layers, bounds[1] + 1, result, bounds[0], result.Length - bounds[0]);
        target.Layers = result;
        // The result is true when the array actually shrank.
        return layers.Length != result.Length;
    }

    private static int IndexOf(Layer[] layers, Layer layer)
    {
        if (layer == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109658376));
        }

        for (int i = 0; i < layers.Length; i++)
        {
            // Layers are matched by comparing their avgu() values rather than by reference. A null
            // layer throws before the scan.
            if (layers[i].avgu() == layer.avgu())
            {
                return i;
            }
        }

        return -1;
    }

    private static Layer[] CollapseGroups(Layer[] layers)
    {
        List<Layer> list = new List<Layer>();
        for (int i = 0; i < layers.Length; i++)
        {
            Layer layer = layers[i];
            SectionDividerLayer sectionDividerLayer = layer as SectionDividerLayer;
            if (sectionDividerLayer != null)
            {
                // The jump lands on index end-1, and the loop's increment then visits the closing
                // LayerGroup, which is added. The divider and the children in between are skipped.
                // For [D0, a, b, G0], only G0 is kept.
                int[] bounds = new LayerTreeEditor((PsdImage)sectionDividerLayer.Container).GetSectionBounds(sectionDividerLayer);
                i = i + (bounds[1] - bounds[0]) - 1;
            }
            else
            {
                list.Add(layer);
            }
        }

        return list.ToArray();
    }
}
