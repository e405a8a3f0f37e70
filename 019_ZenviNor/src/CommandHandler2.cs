/// <summary>
/// Record whose marker and name both come from byte 0x54. Accepting it flushes the state's loader,
/// cast to PackageLoader, and it writes no value.
/// </summary>
internal sealed class CommandHandler2 : RecordBase4
{
    public override void Accept(IDocumentState state)
    {
        ((PackageLoader)state.GetLoader()).Flush();
    }

    public override string GetName()
    {
        return RecordBase4.ToHexString(0x54);
    }

    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        writer.WriteByte(0x54);
    }

    protected internal override void WriteValue(ElementHolder2 holder)
    {
    }
}
