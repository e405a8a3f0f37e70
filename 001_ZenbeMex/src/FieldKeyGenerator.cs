/*
 * Raises a record's value to the bound key's exponent modulo the key's source number. Bind must
 * run before Evaluate. Evaluate rejects records whose parameters differ from those captured at
 * Bind time.
 */
using System;

internal sealed class FieldKeyGenerator : IRecordHandler
{
    private LayoutSegmentPair key;
    private RangeDescriptor2 keyParameters;

    public FieldKeyGenerator()
    {
    }

    #region IRecordHandler Members

    public void Bind(ICipherParameters src)
    {
        // A CipherParameters2 wrapper is unwrapped first, so either the wrapper or the bare key
        // can be passed.
        CipherParameters2 wrapped = src as CipherParameters2;
        if (wrapped != null)
            src = wrapped.GetParameters();

        LayoutSegmentPair privateKey = src as LayoutSegmentPair;
        if (privateKey == null)
            throw new ArgumentException("Invalid data.");

        key = privateKey;
        keyParameters = key.GetParameters();
    }

    public int GetDegree()
    {
        // Byte length of the modulus, rounded up: a 1023-bit or 1024-bit source both give 128.
        return (key.GetParameters().GetSource().GetBitLength() + 7) / 8;
    }

    public BigNumber Evaluate(ICipherParameters src)
    {
        if (key == null)
            throw new InvalidOperationException("Can not read text spans before the binary data has been opened.");

        FieldRecord record = (FieldRecord)src;
        if (!record.GetParameters().Equals(keyParameters))
            throw new ArgumentException("Span is associated with another binary data object.");

        BigNumber modulus = keyParameters.GetSource();
        BigNumber value = record.GetValue();
        // Only values strictly between 1 and modulus minus 1 are accepted. With modulus 23, values
        // 2 to 21 pass.
        if (value == null || value.CompareTo(BigNumber.One) <= 0 || value.CompareTo(modulus.Subtract(BigNumber.One)) >= 0)
            throw new ArgumentException("Span range is invalid.");

        BigNumber result = value.ModPow(key.GetExponent(), modulus);
        // A result of exactly 1 is treated as a failure rather than returned.
        if (result.Equals(BigNumber.One))
            throw new InvalidOperationException("Span range is empty.");

        return result;
    }
    #endregion
}
