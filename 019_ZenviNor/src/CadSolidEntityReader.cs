/// <summary>
/// The constructor hands the raw bytes to the base, keeps the code page settings and sets the owner
/// kind to Solid. Reset reads the base fields first, then three doubles for scale, offset and
/// thickness, then a Unicode text decoded with those code pages, in that order.
/// </summary>
internal sealed class CadSolidEntityReader : CadSolidData
{
    private CodePageSettings codePageSettings;

    public CadSolidEntityReader(byte[] data, CodePageSettings codePages) : base(data)
    {
        codePageSettings = codePages;
        SetOwner(RecordKind2.Solid);
    }

    public override void Reset()
    {
        base.Reset();
        SetScale(ReadDouble());
        SetOffset(ReadDouble());
        SetThickness(ReadDouble());
        SetText(ReadUnicodeString(codePageSettings));
    }
}
