/// <summary>
/// When the insert object's Flags equal 1, keeps one integer that is read from the stream after an
/// update and written back on load. Each reference with code 3 whose handle is found in the entity
/// collection receives this object's insert object.
/// </summary>
internal class FlagDependentWriter : BlockScaleHandler
{
    private int cachedValue;

    protected int CachedValue()
    {
        return cachedValue;
    }

    protected void SetCachedValue(int value)
    {
        cachedValue = value;
    }

    protected override void OnPostUpdate()
    {
        if (GetInsertObject().Flags == 1)
        {
            SetCachedValue(ReadInt());
        }
    }

    protected override void OnLoaded()
    {
        if (GetInsertObject().Flags == 1)
        {
            reader.WriteInteger(CachedValue());
        }
    }

    protected override void ResolveReferences(EntityCollection entities)
    {
        foreach (HandleEntry entry in GetReferences())
        {
            if (entry.GetCode() != 3)
            {
                continue;
            }
            // A handle with no matching entity is skipped and the loop goes on to the next
            // reference.
            DwgObjectReader target = entities.FindByHandle(entry.GetHandle());
            if (target == null)
            {
                continue;
            }
            target.ReadInsertObject(GetInsertObject());
        }
    }
}
