/// <summary>
/// Declares a private row record pairing a position with a unit and an encoding.
/// </summary>
internal sealed class HexDumpViewer:BaseRecord2{public HexDumpViewer(){}private struct DumpRow{internal int Position;internal DumpUnit Unit;internal DumpEncoding Encoding;}private enum DumpUnit{Bytes=0,Lines=1}private enum DumpEncoding{Hex=0,Binary=1,ASCII=2}}
