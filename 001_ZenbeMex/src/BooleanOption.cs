/*
 * Stores one boolean as the Data of a BinaryBlobBase of kind BitConfig.Boolean. The two-argument
 * constructor passes false in the isPdfA slot and stores isPdfA as converted bytes, which
 * IsEnabled converts back.
 */
using System;

internal sealed class BooleanOption : BinaryBlobBase
{
    public BooleanOption(bool isPdfXFromExtension, bool isPdfA, byte[] iccProfile)
        : base(BitConfig.Boolean, isPdfXFromExtension, isPdfA, iccProfile) { }

    public BooleanOption(bool isPdfXFromExtension, bool isPdfA)
        : base(BitConfig.Boolean, isPdfXFromExtension, false, BoolConverter.Convert(isPdfA))
    {
        ;
    }

    public bool IsEnabled()
    {
        return BoolConverter.Convert(Data);
    }
}
