/// <summary>
/// Copies the parent record's measured size whenever layout is applied and returns it through
/// GetSize; before the first ApplyLayout, the size is an empty SizeF.
/// </summary>
internal sealed class SizeHolder : RecordBase3
{
    private System.Drawing.SizeF _measuredSize;

    public SizeHolder() { }

    protected override void ApplyLayout()
    {
        SetSize(GetParentRecord().GetMeasuredSize());
    }

    public System.Drawing.SizeF GetSize()
    {
        return _measuredSize;
    }

    private void SetSize(System.Drawing.SizeF size)
    {
        _measuredSize = size;
    }
}
