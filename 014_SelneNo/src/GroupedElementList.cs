using System;
using System.Collections.Generic;

internal sealed class GroupedElementList
{
    private readonly PsdImage2 container;

    internal GroupedElementList(PsdImage2 container)
    {
        if (container is null)
        {
            throw new ArgumentNullException("container");
        }
        this.container = container;
    }

    /// <summary>
    /// Gets all elements from the container
    /// </summary>
    /// <returns>Array of elements, may be empty.</returns>
    public PsdLayer[] GetElements()
    {
        return CollapseGroups(this.container.GetLayers());
    }

    /// <summary>
    /// Gets all elements from the group
    /// </summary>
    /// <param name="group">Group element</param>
    /// <returns>Array of elements, may be empty.</returns>
    public PsdLayer[] GetElements(PsdLayerGroup group)
    {
        ContainerValidator.ValidateContainer(group, this.container);

        return CollapseGroups(GetGroupContents(group, false));
    }

    /// <summary>
    /// Adds the element to the end of the element list.
    /// </summary>
    /// <param name="record">Element to add.</param>
    public void AddElement(PsdLayer record)
    {
        int index = this.container.GetLayers().Length; // add after last child
        PsdLayer[] expanded = ExpandGroups(new[] { record });
        InsertRange(this.container, index, expanded);
    }

    /// <summary>
    /// Adds the element to the end of the group's element list.
    /// </summary>
    /// <param name="group">Group element.</param>
    /// <param name="record">Element to add.</param>
    public void AddElement(PsdLayerGroup group, PsdLayer record)
    {
        ContainerValidator.ValidateContainer(group, this.container);
        int index = this.IndexInCollection(group);
        PsdLayer[] expanded = ExpandGroups(new[] { record });
        InsertRange(this.container, index, expanded);
    }

    /// <summary>
    /// Inserts the element at the specified index position in the element list.
    /// </summary>
    /// <param name="index">The zero-based index at which element should be inserted.</param>
    /// <param name="record">The element to insert.</param>
    /// <exception cref="System.ArgumentOutOfRangeException">Index is out of range.</exception>
    public void InsertElement(int index, PsdLayer record)
    {
        var elements = this.GetElements();

        ContainerValidator.ValidateIndexRange(index, elements.Length);

        int position;
        if (index == 0)
        {
            position = 0;
        }
        else
        {
            position = this.IndexInCollection(elements[index - 1]) + 1;
        }

        PsdLayer[] expanded = ExpandGroups(new[] { record });
        InsertRange(this.container, position, expanded);
    }

    /// <summary>
    /// Inserts the element at the specified index position in the group's element list.
    /// </summary>
    /// <param name="group">Group element.</param>
    /// <param name="index">The zero-based index at which element should be inserted.</param>
    /// <param name="record">The element to insert.</param>
    /// <exception cref="System.ArgumentOutOfRangeException">Index is out of range.</exception>
    public void InsertElement(PsdLayerGroup group, int index, PsdLayer record)
    {
        ContainerValidator.ValidateContainer(group, this.container);

        var elements = this.GetElements(group);

        ContainerValidator.ValidateIndexRange(index, elements.Length);

        int position;
        if (index == 0)
        {
            position = this.GetGroupBounds(group)[0] + 1;
        }
        else
        {
            position = this.IndexInCollection(elements[index - 1]) + 1;
        }

        PsdLayer[] expanded = ExpandGroups(new[] { record });
        InsertRange(this.container, position, expanded);
    }

    /// <summary>
    /// Removes all elements from container.
    /// </summary>
    public void Clear()
    {
        this.container.SetLayers(new PsdLayer[0]);
    }

    /// <summary>
    /// Removes all child elements from the group.
    /// </summary>
    /// <param name="group">The group element.</param>
    public void ClearGroupContents(PsdLayerGroup group)
    {
        ContainerValidator.ValidateContainer(group, this.container);

        int[] bounds = this.GetGroupBounds(group);
        var remaining = new List<PsdLayer>();
        PsdLayer[] layers = this.container.GetLayers();
        for (int i = 0; i < layers.Length; i++)
        {
            if (i <= bounds[0] || i >= bounds[1]) // Group-start and group-end are not processed by this function
            {
                remaining.Add(layers[i]);
            }
        }
        ((PsdImage2)group.Container).SetLayers(remaining.ToArray());
    }

    /// <summary>
    /// Determines the index of a specific element in the child element list.
    /// </summary>
    /// <param name="record">The object to locate.</param>
    /// <returns>The index of value if found in the list; otherwise, -1.</returns>
    public int IndexOf(PsdLayer record)
    {
        return FindIndex(this.GetElements(), record);
    }

    /// <summary>
    /// Determines the index of a specific element in the group's child element list.
    /// </summary>
    /// <param name="group">The group element.</param>
    /// <param name="record">The object to locate.</param>
    /// <returns>The index of value if found in the list; otherwise, -1.</returns>
    public int IndexOf(PsdLayerGroup group, PsdLayer record)
    {
        ContainerValidator.ValidateContainer(group, this.container);

        return FindIndex(this.GetElements(group), record);
    }

    /// <summary>
    /// Gets the container index of a specific element.
    /// </summary>
    /// <param name="record">The object to locate.</param>
    /// <returns>The index of value if found in the list; otherwise, -1.</returns>
    public int IndexInCollection(PsdLayer record)
    {
        return FindIndex(this.container.GetLayers(), record);
    }

    /// <summary>
    /// Removes the first occurrence of a specific element from the collection.
    /// </summary>
    /// <param name="record">The element to remove.</param>
    /// <returns>
    /// true if item was successfully removed; otherwise, false. 
    /// This method also returns false if element is not found in the original collection.
    /// </returns>
    public bool Remove(PsdLayer record)
    {
        if (this.IndexOf(record) < 0)
        {
            return false;
        }

        return RemoveFromContainer(this.container, record);
    }

    /// <summary>
    /// Removes the first occurrence of a specific element and all child elements from the collection.
    /// </summary>
    /// <param name="group">The group element.</param>
    /// <param name="record">The element to remove.</param>
    /// <returns>
    /// true if item was successfully removed; otherwise, false. 
    /// This method also returns false if element is not found in the original collection.
    /// </returns>
    public bool Remove(PsdLayerGroup group, PsdLayer record)
    {
        ContainerValidator.ValidateContainer(group, this.container);

        if (this.IndexOf(group, record) < 0)
        {
            return false;
        }

        return RemoveFromContainer(this.container, record);
    }

    internal static PsdLayer[] GetGroupContents(PsdLayerGroup group, bool withStartEnd)
    {
        var bounds = new GroupedElementList((PsdImage2)group.Container).GetGroupBounds(group);

        int count = bounds[1] - (bounds[0] + 1);
        int start = bounds[0] + 1;

        if (withStartEnd)
        {
            start--;
            count += 2;
        }

        return GetRange((PsdImage2)group.Container, start, count);
    }

    internal int[] GetGroupBounds(PsdLayerGroup group)
    {
        int end = this.IndexInCollection(group);
        PsdLayer[] layers = this.container.GetLayers();
        int start = FindGroupStart(end, layers);

        return new[] { start, end };
    }

    internal int[] GetGroupBounds(ImagePaletteLayer startGroup)
    {
        int start = this.IndexInCollection(startGroup);
        PsdLayer[] layers = this.container.GetLayers();
        int end = FindGroupEnd(start, layers);

        return new int[] { start, end };
    }

    private static int FindGroupEnd(int startGroupIndex, PsdLayer[] list)
    {
        int depth = 0;
        for (int i = startGroupIndex + 1; i < list.Length; i++)
        {
            PsdLayer element = list[i];
            if (element is ImagePaletteLayer)
            {
                depth++;
            }
            else if (element is PsdLayerGroup)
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

    private static int FindGroupStart(int endGroupIndex, PsdLayer[] list)
    {
        int depth = 0;
        for (int i = endGroupIndex - 1; i >= 0; i--)
        {
            PsdLayer element = list[i];
            if (element is ImagePaletteLayer)
            {
                if (depth == 0)
                {
                    return i;
                }

                depth--;
            }
            else if (element is PsdLayerGroup)
            {
                depth++;
            }
        }

        return -1;
    }

    private static void InsertRange(PsdImage2 container, int index, PsdLayer[] records)
    {
        for (int j = 0; j < records.Length; j++)
        {
            ContainerValidator.ValidateNotAttached(records[j], container);
        }

        for (int i = 0; i < records.Length; i++)
        {
            PsdLayer element = records[i];
            if (element.Container != null && !ReferenceEquals(element.Container, container))
            {
                RemoveFromContainer((PsdImage2)element.Container, element);
            }

            container.AddLayer(element, index);
            index++;
        }
    }

    private static PsdLayer[] ExpandGroups(PsdLayer[] records)
    {
        List<PsdLayer> result = new List<PsdLayer>();

        for (int i = 0; i < records.Length; i++)
        {
            PsdLayer element = records[i];
            PsdLayerGroup group = element as PsdLayerGroup;
            if (group != null)
            {
                result.AddRange(GetGroupContents(group, true));
            }
            else
            {
                result.Add(element);
            }
        }

        return result.ToArray();
    }

    private static PsdLayer[] GetRange(PsdImage2 container, int start, int count)
    {
        PsdLayer[] layers = container.GetLayers();
        var range = new PsdLayer[count];
        Array.Copy(layers, start, range, 0, count);

        return range;
    }

    private static bool RemoveFromContainer(PsdImage2 container, PsdLayer record)
    {
        if (record == null) throw new ArgumentNullException("record");

        int[] bounds;
        PsdLayer[] layers = container.GetLayers();
        PsdLayer[] remaining;
        int index = FindIndex(layers, record);
        if (index < 0)
        {
            return false;
        }

        if (ReferenceEquals(record as PsdLayerGroup, null) == false)
        {
            bounds = new GroupedElementList(container).GetGroupBounds((PsdLayerGroup)record);
        }
        else if (ReferenceEquals(record as ImagePaletteLayer, null) == false)
        {
            bounds = new GroupedElementList(container).GetGroupBounds((ImagePaletteLayer)record);
        }
        else
        {
            bounds = new[] { index, index };
        }

        int removedCount = bounds[1] - bounds[0] + 1;
        remaining = new PsdLayer[layers.Length - removedCount];
        Array.Copy(layers, 0, remaining, 0, bounds[0]);
        Array.Copy(layers, bounds[1] + 1, remaining, bounds[0], remaining.Length - bounds[0]);
        container.SetLayers(remaining);

        return layers.Length != remaining.Length;
    }

    private static int FindIndex(PsdLayer[] list, PsdLayer record)
    {
        if (record == null) throw new ArgumentNullException("record");

        for (int i = 0; i < list.Length; i++)
        {
            if (list[i].GetInstanceId() == record.GetInstanceId())
            {
                return i;
            }
        }

        return -1;
    }

    private static PsdLayer[] CollapseGroups(PsdLayer[] list)
    {
        List<PsdLayer> result = new List<PsdLayer>();

        for (int i = 0; i < list.Length; i++)
        {
            PsdLayer element = list[i];
            ImagePaletteLayer startGroup = element as ImagePaletteLayer;
            if (startGroup != null)
            {
                int[] bounds = new GroupedElementList((PsdImage2)startGroup.Container).GetGroupBounds(startGroup);
                i = i + bounds[1] - bounds[0] - 1;
            }
            else
            {
                result.Add(element);
            }
        }

        return result.ToArray();
    }
}
