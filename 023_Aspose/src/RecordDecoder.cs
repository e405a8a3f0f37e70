/// <summary>
/// Reads a header through HeaderDecoder, then attaches extra data from StreamDecoder. If that
/// second read throws ArgumentOutOfRangeException, the record is returned with the header only.
/// </summary>
internal sealed class RecordDecoder : RecordReaderBase
{
    public RecordDecoder()
    {
        ;
    }

    internal override Record4 bXiFd(System.IO.BinaryReader r)
    {
        DecodedRecord decoded = new DecodedRecord((HeaderData2) new HeaderDecoder().bXiFd(r));
        try
        {
            decoded.d((ExtraData) new StreamDecoder().bXiFd(r));
        }
        catch (System.ArgumentOutOfRangeException)
        {
        }
        return (Record4) decoded;
    }
}
