/// <summary>
/// Holds a record index and splits raw bytes in two: the first dataLength bytes are decoded as
/// ASCII text, and the next payloadLength bytes are copied into a separate array. The split happens
/// inside SetRawData, so both lengths must be set before it. Changing them later does not redo the
/// split, and data shorter than their sum makes the decode or the copy throw.
/// </summary>
internal sealed class StringBlockRecord : CounterBase
{
    private int recordIndex;
    private int dataLength;
    private int payloadLength;
    private byte[] rawData;
    private string text;
    private byte[] payloadBytes;

    public int GetRecordIndex()
    {
        return recordIndex;
    }

    public void SetRecordIndex(int value)
    {
        recordIndex = value;
    }

    public int GetDataLength()
    {
        return dataLength;
    }

    public void SetDataLength(int value)
    {
        dataLength = value;
    }

    public int GetPayloadLength()
    {
        return payloadLength;
    }

    public void SetPayloadLength(int value)
    {
        payloadLength = value;
    }

    public byte[] GetRawData()
    {
        return rawData;
    }

    public void SetRawData(byte[] data)
    {
        rawData = data;
        text = System.Text.Encoding.ASCII.GetString(rawData, 0, dataLength);
        byte[] tmp = new byte[payloadLength];
        System.Buffer.BlockCopy(rawData, dataLength, tmp, 0, payloadLength);
        payloadBytes = tmp;
    }

    public string GetText()
    {
        return text;
    }

    public byte[] GetPayloadBytes()
    {
        return payloadBytes;
    }
}
