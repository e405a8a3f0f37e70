/// <summary>
/// Reads xpn records, passing 6 to the base reader and building each record from a BinaryReader.
/// </summary>
internal sealed class XpnLoader : RecordReaderBase<xpn> {
internal XpnLoader() : base(6) {
}
protected override RecordBase2 aeti(System.IO.BinaryReader d) {
return new xpn(d);
}
}
