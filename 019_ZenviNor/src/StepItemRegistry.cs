/// <summary>
/// Guards an IdRegistry so that only image sources belonging to one owner can be registered,
/// removed or looked up. Each checked method rejects null input and foreign owners with an
/// exception before it passes the call on to the registry. GetItems is the exception: it forwards
/// the id without any check.
/// </summary>
[StringValue]
internal sealed class StepItemRegistry
{
    private readonly CadRasterImage2 owner;
    private readonly IdRegistry registry;
    /// <summary>
    /// Both references are stored as given. The owner is compared later with != in every checked
    /// method.
    /// </summary>
    internal StepItemRegistry(CadRasterImage2 key, IdRegistry store)
    {
        owner = key;
        registry = store;
    }
    /// <summary>
    /// The id returned by the registry is passed back unchanged.
    /// </summary>
    public short RegisterAll(ImageSource[] chunks)
    {
        if (chunks == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923780559));
        }

        // An empty array is rejected, so the registry never receives a group with no members.
        if (chunks.Length < 1)
        {
            throw new System.ArgumentException(ResourceStrings2.GetString(-923780602), ResourceStrings2.GetString(-923780109));
        }

        // Every item is checked before anything is registered, so a single foreign item makes the
        // whole call throw with nothing assigned. A null element throws a NullReferenceException
        // when GetOwner is called on it.
        foreach (var item in chunks)
        {
            if (item.GetOwner() != owner)
            {
                throw new System.ArgumentException(ResourceStrings2.GetString(-923780104), ResourceStrings2.GetString(-923780214));
            }
        }
       
        return registry.AssignIds(chunks);
    }
    /// <summary>
    /// Uses the same null and owner checks as GetId, and reaches Unregister only after both pass.
    /// </summary>
    public void Remove(ImageSource chunk)
    {
        if (chunk == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923780193));
        }
 
        if (chunk.GetOwner() != owner)
        {
            throw new System.ArgumentException(ResourceStrings2.GetString(-923780252), ResourceStrings2.GetString(-923780297));
        }
        registry.Unregister(chunk);
    }
    /// <summary>
    /// Whatever the registry returns for an unknown id is returned as it is.
    /// </summary>
    public ImageSource[] GetItems(short id)
    {
        return registry.GetGroup(id);
    }
    public short GetId(ImageSource chunk)
    {
        if (chunk == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923780292));
        }

        if (chunk.GetOwner() != owner)
        {
            throw new System.ArgumentException(ResourceStrings2.GetString(-923780252), ResourceStrings2.GetString(-923780351));
        }
        return registry.GetId(chunk);
    }
}
