/*
 * Wraps a coded value and converts it once, at construction, into a CssLength entry; IsValid
 * reports that entry's auto state.
 */
using ZenviNor.Sources;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class HandleHolder : TypedWrapper
{
    private readonly CssLength entry;

    private HandleHolder(CodedValue value) : base(value)
    {
        entry = CssLength.FromAny(value);
    }

    internal static HandleHolder Create(CodedValue value)
    {
        return new HandleHolder(value);
    }

    public bool IsValid()
    {
        return entry.IsAuto();
    }

    public WeightedOwner GetEntry()
    {
        return entry;
    }
}
