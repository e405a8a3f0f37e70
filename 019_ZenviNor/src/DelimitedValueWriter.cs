/// <summary>
/// Handles the BACKGROUND_COLOUR entry. It skips 16 bytes, stores the next unsigned 32-bit value
/// and then skips 33 more bytes. The stored value can also be read or replaced directly.
/// </summary>
internal sealed class DelimitedValueWriter : AppInfoWriterBase
{
    private uint storedValue;

    [System.Runtime.CompilerServices.SpecialName]
    public override EntityCode GetAppInfoData()
    {
        return EntityCode.BACKGROUND_COLOUR;
    }

    public uint GetStoredValue()
    {
        return this.storedValue;
    }

    public void SetStoredValue(uint value)
    {
        this.storedValue = value;
    }


    public override void Visit(ByteStreamReader2 cgmImportCommandArgs, ReferenceReader2.ReaderContext settings)
    {
        cgmImportCommandArgs.Skip(16);
        this.SetStoredValue(cgmImportCommandArgs.ReadUInt32());
        cgmImportCommandArgs.Skip(33);
    }
}
