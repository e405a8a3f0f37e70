/// <summary>
/// Sets RecordDataLength to 27 when either ColumnDef flag is set, otherwise 20. When a flag is set,
/// it creates a six-byte header whose first byte gets 0x02 for the primary flag and 0x01 for the
/// secondary flag, giving 0x03 when both are set.
/// </summary>
internal sealed class ProtectionInfo : RecordBase3
{
    internal ProtectionInfo(ColumnDef data_)
    {
        if (data_.HasPrimaryFlag || data_.HasSecondaryFlag)
        { RecordDataLength = 27; }
        else
        {
            RecordDataLength = 20;
        }
        if (data_.HasPrimaryFlag || data_.HasSecondaryFlag)
        { CryptoAPIEncryptionHeader = new byte[6]; }
        if (data_.HasPrimaryFlag)
        {
            CryptoAPIEncryptionHeader[0] = 0x02;
        }
        if (data_.HasSecondaryFlag)
        {
            CryptoAPIEncryptionHeader[0] = (byte)(CryptoAPIEncryptionHeader[0] | 0x01);
        }
    }

}
