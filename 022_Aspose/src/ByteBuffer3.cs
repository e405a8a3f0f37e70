internal sealed partial class ByteBuffer3
{
    private int _rowBaseIndex, _currentRow, _nextLine;
    private byte[] _uiint8View;

    public ByteBuffer3(byte[] uiint8View)
    {
        _uiint8View = uiint8View;
        // Called after the array is stored, so the update sees the new buffer.
        _UpdateAdaptor();
    }
}
