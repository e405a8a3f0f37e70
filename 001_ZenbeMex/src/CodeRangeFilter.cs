/*
 * Stores a big number only after checking that it is positive, at most 256 bits long and smaller
 * than the modulus of the key parameters passed to the base class. The two constructors run the
 * same check and differ only in the parameter type and the second exception argument.
 */
using System;

/// <summary>
/// Holds a value that must lie below the modulus of the key parameters.
/// </summary>
internal sealed class CodeRangeFilter : KeyParameterBase
{
    private readonly BigNumber2 range;

    public CodeRangeFilter(BigNumber2 value, RsaKeyPair parameters)
        : base(true, parameters)
    {
        // GetParameters can be used here because the base initializer has already run. Zero,
        // negative values and values equal to the modulus are all rejected.
        if (value.GetSign() < 1 || value.GetBitLength() > 256 || value.CompareTo(GetParameters().GetModulus()) >= 0)
            throw new ArgumentException(StringTable.Get(1246149922), StringTable.Get(1246149881));

        range = value;
    }

    public CodeRangeFilter(BigNumber2 value, ItemKey2 parameters)
        : base(true, parameters)
    {
        if (value.GetSign() < 1 || value.GetBitLength() > 256 || value.CompareTo(GetParameters().GetModulus()) >= 0)
            throw new ArgumentException(StringTable.Get(1246149922), StringTable.Get(1246149878));

        range = value;
    }

    public BigNumber2 GetRange()
    {
        return range;
    }
}
