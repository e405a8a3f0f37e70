/// <summary>
/// Measures the text against the current state and hands the width and height to the PS state's
/// cmls.
/// </summary>
internal abstract class SizedItem : TextOperatorBase
{
    private readonly ArrayValue items;

    protected virtual ArrayValue GetItems()
    {
        SizedItem self = this;
        return self.items;
    }

    protected override void ApplySize(BoundedText text)
    {
        var size = MeasureText(GetState(), text);
        GetPsState().cmls(size.Width, size.Height);
    }
}
