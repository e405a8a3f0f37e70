/// <summary>
/// Record for code 134. Writing its value does nothing, its marker is the single byte 134, its name
/// is that code as hex, and Accept begins a path on the state's body.
/// </summary>
internal sealed class RecordEmitter : RecordBase4
{
    protected internal override void WriteValue(ElementHolder2 holder)
    {
    }

    public override void Accept(IDocumentState state)
    {
        ((IPathBuilder)state.GetBody()).BeginPath2();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return RecordBase4.ToHexString(134);
    }

    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        writer.WriteByte(134);
    }
}
