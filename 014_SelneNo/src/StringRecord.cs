/// <summary>
/// Holds a key and a value string; GetPayload lays out a fixed 4-byte big-endian tag, the key, one
/// zero byte and the value, both encoded with code page 28591, which maps each character to one
/// byte so the lengths fit the buffer. Key "Title" and value "Hi" give 4 + 5 + 1 + 2 = 12 bytes.
/// Both strings must be set first, as their Length is read.
/// </summary>
internal sealed class StringRecord : ChecksummedBlock
{
    private string valueText;
    private string keyName;

    public StringRecord()
    {
    }

    public string GetValueText()
    {
        return this.valueText;
    }

    public void SetValueText(string a)
    {
        this.valueText = a;
    }

    public string GetKeyName()
    {
        return this.keyName;
    }

    public void SetKeyName(string a)
    {
        this.keyName = a;
    }

    protected override byte[] GetPayload()
    {
        int num = this.keyName.Length;
        int num2 = this.valueText.Length;
        byte[] array = new byte[4 + num + 1 + num2];
        BigEndianConverter.WriteBytesBigEndianUInt32(0x74455874U, array, 0);
        int num3 = 4;
        System.Text.Encoding.GetEncoding(28591).GetBytes(this.keyName, 0, this.keyName.Length, array, num3);
        num3 += num;
        array[num3++] = 0;
        System.Text.Encoding.GetEncoding(28591).GetBytes(this.valueText, 0, this.valueText.Length, array, num3);
        return array;
    }
}
