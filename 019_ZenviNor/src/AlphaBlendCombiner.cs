/// <summary>
/// Multiplies the two channel bytes and shifts right by 8 to divide by 256, then passes that
/// product to dpsn along with v1, empty2, tmp and token1; for example, 200 and 100 give 20000
/// &gt;&gt; 8 = 78.
/// </summary>
internal sealed class AlphaBlendCombiner : ColorBlenderBase2
{
    public override byte BlendChannel(byte v1, byte v2, byte token1, byte empty2, byte tmp)
    {
        byte dval = (byte)(((uint)(v1 * v2) >> 8) & 0xFF);
        return dpsn(v1, dval, empty2, tmp, token1);
    }
}
