/*
 * Holds a SizeF that Load reads from the reader returned by GetReader; until Load runs, GetSize
 * returns the default zero size.
 */
using System.Drawing;

internal sealed class ContentSize : AbstractBase
{
    private SizeF size;

    public ContentSize()
    {
    }

    protected override void Load()
    {
        SetSize(GetReader().ReadSizeF());
    }

    public SizeF GetSize()
    {
        return size;
    }

    private void SetSize(SizeF value)
    {
        size = value;
    }
}
