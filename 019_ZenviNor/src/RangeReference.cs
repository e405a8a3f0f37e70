/// <summary>
/// Refers to a start..end span of an owning item set and renders that span as text. The constructor
/// clamps a missing or backward end to the start. GetText asks the owner for the span's label and
/// lets an end marked with the sentinel id run to the owner's current index. ToString wraps that
/// text in a prefix chosen by the type of the source object.
/// </summary>
internal sealed class RangeReference : ChainLink
{
    public ICounterState Owner;

    public IIdentityProperties Start2;

    public IIdentityProperties End3;

    public ReferenceResolutionException Source;

    public RangeReference(IItemSet owner, IIdentityProperties start, IIdentityProperties end, ReferenceResolutionException source)
    {
        // Example: start index 5 and end index 3 with an ordinary id make end equal to start,
        // giving the span 5..5; an end carrying NoneValue is kept, because GetText resolves it
        // later.
        if (end == null || end.GetIndex() < start.GetIndex() && end.GetId() != ParseSentinels.NoneValue)
        {
            end = start;
        }

        Owner = owner;
        Start2 = start;
        End3 = end;
        Source = source;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsEmpty()
    {
        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int Depth()
    {
        return 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetText()
    {
        string result = null;
        if (Start2 != null)
        {
            int start = Start2.GetIndex();
            int end = End3.GetIndex();
            if (End3.GetId() == ParseSentinels.NoneValue)
            {
                // Owner holds the IItemSet passed to the constructor, so this cast succeeds as
                // long as that value is still in place.
                end = ((IItemSet)Owner).GetIndex();
            }

            result = ((IItemSet)Owner).GetRangeLabel(start, end);
        }
        else
        {
            result = ResourceStrings2.GetString(-923330257);
        }

        return result;
    }

    public override string ToString()
    {
        // Source types are tested in this order and the first match picks the format; any other
        // source falls back to the plain value form.
        if (Source is ObjectTag tag)
        {
            int length = tag.ComputeLength();
            return "<<RyToken: " + length.ToString() + ">>";
        }

        if (Source is ShapeTarget2 target)
        {
            return "<<xDataLong Len:" + target.GetResult() + " Value:" + GetText() + ">>";
        }

        if (Source is IndexedItem)
        {
            return "<<xDataControl Flag:" + Source.GetEntry() + " Value:" + GetText() + ">>";
        }

        if (Source is NamedSpan)
        {
            return "<<xDataLayerIndex Flag:" + Source.GetEntry() + " Value:" + GetText() + ">>";
        }

        return "<<Value:" + GetText() + ">>";
    }
}
