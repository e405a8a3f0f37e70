/// <summary>
/// Builds a ByteQuad from four consecutive bytes assigned to channels A, B, C and D in read order.
/// A short stream throws EndOfStreamException.
/// </summary>
internal sealed class ThreeByteReader : EntityReader
{
    internal override ShallowCloneable ReadEntity(System.IO.BinaryReader a)
    {
        var dwgLeaderLineData = new ByteQuad();
        dwgLeaderLineData.SetChannelA(a.ReadByte());
        dwgLeaderLineData.SetChannelB(a.ReadByte());
        dwgLeaderLineData.SetChannelC(a.ReadByte());
        dwgLeaderLineData.SetChannelD(a.ReadByte());
        return dwgLeaderLineData;
    }
}
