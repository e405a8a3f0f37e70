/*
 * Keeps an ordered list of image operations under the composite codec kind and rejects null
 * entries. ToArray returns a new array, so later changes to the list do not alter an array already
 * handed out.
 */
using System.Collections.Generic;

internal sealed class ComponentList : ImageOperation
{
    private readonly List<ImageOperation> operations;

    public ComponentList() : base(CodecKind2.Composite)
    {
        operations = new List<ImageOperation>();
    }

    public void Add(ImageOperation operation)
    {
        if (operation == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923412528));
        }
        operations.Add(operation);
    }

    public bool Remove(ImageOperation operation)
    {
        // Only the first matching entry is removed, and false is returned when nothing matches.
        if (operations.Contains(operation))
        {
            return operations.Remove(operation);
        }
        return false;
    }

    public void Clear()
    {
        operations.Clear();
    }

    public ImageOperation[] ToArray()
    {
        return operations.ToArray();
    }

    public int Count()
    {
        return operations.Count;
    }
}
