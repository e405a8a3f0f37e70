/// <summary>
/// Three sealed RegisteredEntity subclasses, each returning a fixed Value and a label looked up in
/// ResourceStrings2 by its own numeric key; only those two members differ between them.
/// </summary>
internal sealed class FixedUnitOne : RegisteredEntity
{
    internal override double Value => 79d;

    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923453128);
    }
}

internal sealed class FixedUnitTwo : RegisteredEntity
{
    internal override double Value => 21d;

    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923453326);
    }
}

internal sealed class FixedUnitThree : RegisteredEntity
{
    internal override double Value => 63d;

    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923452943);
    }
}
