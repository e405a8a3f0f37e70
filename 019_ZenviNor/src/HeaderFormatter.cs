/// <summary>
/// Record formatter whose marker is the single byte 96, and whose name is that same value in hex
/// via ToHexString. WriteValue writes no payload. Accept casts the state to IRecordBuffer, which
/// throws if it is not one.
/// </summary>
internal sealed class HeaderFormatter : RecordBase4
{
    protected internal override void WriteValue(ElementHolder2 holder)
    {
    }

    public override void Accept(IDocumentState state)
    {
        ((IRecordBuffer)state).__n1531e24c0edae0bacbbfbd02();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName() { return ToHexString(96); }

    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        writer.WriteByte(96);
    }
}
