/// <summary>
/// Wraps a coded value and parses it into a CssLength once, at construction. HasValidState is true
/// only when that length is auto, and GetState returns the parsed length.
/// </summary>
internal sealed class StateHolder2 : TypedWrapper
{
    private CssLength _head;

    private StateHolder2(CodedValue iterator)
        : base(iterator)
    {
        _head = CssLength.FromAny(iterator);
    }

    internal static StateHolder2 Create(CodedValue rawCadData)
    {
        CodedValue iterator = rawCadData;

        StateHolder2 holder = new StateHolder2(iterator);
        return holder;
    }

    public bool HasValidState()
    {
        return _head.IsAuto();
    }

    public CssLength GetState()
    {
        return _head;
    }
}
