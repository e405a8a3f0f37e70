using System.Drawing;

/// <summary>
/// A record that keeps the offset of its layout.
/// </summary>
internal sealed class SizedElement : RecordBase3
{
    private SizeF mSize;

    public SizedElement()
    {
    }


    protected override void LoadSize()
    {
        // The layout's offset is stored as the size each time the size is loaded.
        SetSize(GetLayout().GetOffset());
    }


    /// <summary>
    /// Gets the stored offset.
    /// </summary>
    public SizeF GetSize()
    {
        return mSize;
    }


    private void SetSize(SizeF value)
    {
        mSize = value;
    }
}
