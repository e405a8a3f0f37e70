/// <summary>
/// A record whose marker is byte 81. Accepting it finishes the package loader held by the document
/// state.
/// </summary>
internal sealed class CommandHandler : RecordBase4 {
public override void Accept(IDocumentState state) {
((PackageLoader)(object)state.__n57a5f37b9bcbdab2fdebde35()).Finish();
}

[System.Runtime.CompilerServices.SpecialName]
public override string GetName() {
// The name is the hex form of the same marker byte that WriteMarker writes.
return RecordBase4.ToHexString(81);
}

public override void WriteMarker(ExtendedBinaryWriter writer) {
writer.WriteByte(81);
}

protected internal override void WriteValue(ElementHolder2 holder) {
}
}
