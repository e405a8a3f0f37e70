/// <summary>
/// Header reader with a fixed expected data length that creates a new ProxyObjectClass for each
/// record.
/// </summary>
[Label]
internal sealed class SignatureHandler : RecordHeaderReaderBase
{
    public SignatureHandler() {}

    internal override int ExpectedDataLength()
    {
        return 1399802949;
    }

    internal override PsdAdjustmentLayer CreateRecord()
    {
        return new ProxyObjectClass();
    }
}
