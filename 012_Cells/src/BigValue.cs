/// <summary>
/// AddVector stores a decoded value, and AddCombination then runs square-and-multiply over the
/// exponent's bits, lowest first. On each set bit it folds power into result, then writes result to
/// output; an exponent of zero or less skips the loop.
/// </summary>
internal sealed class BigValue : BigIntegerBase
{
    private uint[] value;

    public void AddVector(byte[] data)
    {
        value = BigMath2.bhfr(data);
    }

    public void AddCombination(long exponent, byte[] output)
    {
        uint[] result = BigMath2.bhft();
        if (exponent > 0)
        {
            uint[] power = ByteUtil.mhb(value);
            do
            {
                if ((exponent & 1) != 0)
                {
                    BigMath2.bhfr(result, power);
                }
                BigMath2.bhfr(power, power);
                exponent >>= 1;
            } while (exponent > 0);
        }
        BigMath2.bhfr(result, output);
    }
}
