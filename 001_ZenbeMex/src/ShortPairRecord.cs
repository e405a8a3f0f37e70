/// <summary>
/// Record of kind ShortPair; First and Second read ecmc[0] and ecmc[1], and the packing constructor
/// casts each int to a byte, so 300 is stored as 44 in the default unchecked context.
/// </summary>
internal sealed class ShortPairRecord : BinaryRecord5
{
public ShortPairRecord(bool flag, bool compressed, byte[] data) : base(RecordKind2.ShortPair, flag, compressed, data)
{
}

public ShortPairRecord(bool flag, int first, int second, byte[] rest) : base(RecordKind2.ShortPair, flag, false, ByteArrayHelper.acic(new byte[] {(byte) first, (byte) second}, rest))
{
}

public int First()
{
return ecmc[0];
}

public int Second()
{
return ecmc[1];
}

public byte[] Remainder()
{
return ByteArrayHelper.achz(ecmc, 2, ecmc.Length);
}
}
