/// <summary>
/// Keeps the SubstringView given at construction; GetText reads its value through Range on every
/// call.
/// </summary>
internal abstract class ObservedNodeBase : ComponentValueBase
{
    private SubstringView range;
    public ObservedNodeBase(SubstringView value)
    {
        range = value;
    }
    public SubstringView Range()
    {
        return range;
    }
    public string GetText()
    {
        return Range().GetValue();
    }
}
