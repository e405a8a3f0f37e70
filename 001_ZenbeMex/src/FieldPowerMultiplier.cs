/// <summary>
/// Raises the field element read by LoadState to a power by square-and-multiply and writes the
/// result as bytes, so LoadState must run first. Exponent 5 (binary 101) multiplies in base and
/// base^4, and a zero or negative exponent outputs one.
/// </summary>
internal sealed class FieldPowerMultiplier : ByteMultiplierBase
{
    private FieldArithmetic.FieldElement mBase;

    public void LoadState(byte[] data)
    {
        FieldArithmetic.FromBytes(data, out mBase);
    }

    public void ComputeStateAt(long exponent, byte[] output)
    {
        FieldArithmetic.FieldElement result;
        FieldArithmetic.SetOne(out result);
        if (exponent > 0L)
        {
            FieldArithmetic.FieldElement power = mBase;
            do
            {
                if ((exponent & 1L) != 0L)
                    FieldArithmetic.Multiply(ref result, ref power);
                FieldArithmetic.Square(ref power);
                exponent >>= 1;
            }
            while (exponent > 0L);
        }
        FieldArithmetic.ToBytes(ref result, output);
    }
}
