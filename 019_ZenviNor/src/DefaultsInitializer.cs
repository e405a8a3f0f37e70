/// <summary>
/// A viewport-defaults variant that reads and writes no extension or trailing data. Its final flags
/// are a short and two bits, which are read and discarded, and written as zero and false.
/// </summary>
internal class DefaultsInitializer : ViewportDefaults
{
    protected override void ReadExtensionData()
    {
    }

    protected override void ReadTrailingData3()
    {
    }

    protected override void ReadFinalFlags()
    {
        ReadShort();
        ReadBit();
        ReadBit();
    }

    protected override void WriteExtensionData()
    {
    }

    protected override void __n8fd08d1a3c86f068bbea4e1f()
    {
    }

    protected override void WriteFinalFlags()
    {
        reader.WriteSmallInt(0);
        reader.WriteFlag(false);
        reader.WriteFlag(false);
    }
}
