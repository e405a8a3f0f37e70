/// <summary>
/// Adds one extra step before the base body read and one before the base tail read.
/// </summary>
internal sealed class DwgMTextContextReader : MTextContextDataReader
{
    public override void ReadBody()
    {
        clim();
        base.ReadBody();
    }

    protected override void ReadTail()
    {
        clik();
        base.ReadTail();
    }
}
