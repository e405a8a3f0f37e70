/*
 * Represents the MakeInfinite region operation as a value with no state of its own. Any two
 * instances compare equal because Matches returns true, and the hash comes from the fixed action
 * type, so equal instances hash alike.
 */
using System;
using Newtonsoft.Json;

[Serializable]
[JsonObject(MemberSerialization.OptIn)]
internal sealed class InfiniteAction : PdfAction
{
    public override RegionOperation ActionType => RegionOperation.MakeInfinite;

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(this, obj))
            return true;
        return (obj as InfiniteAction) is { } other && Matches(other);
    }

    public override int GetHashCode()
    {
        return ActionType.GetHashCode();
    }

    private bool Matches(InfiniteAction other)
    {
        return true;
    }
}
