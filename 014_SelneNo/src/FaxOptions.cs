/// <summary>
/// Holds private fax coding settings, with byte alignment and black-is-one off and end-of-block on
/// by default.
/// </summary>
internal sealed class FaxOptions : ByteReaderBase {
    private bool encodedByteAlign = false;
    private bool blackIsOne = false;
    private int kParameter;
    private int rows;
    private bool endOfBlock = true;
    private int columns = 0x6c0;
}
