using System;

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
        int num = this.keyName.Length * 2;
        int num2 = this.valueText.Length * 2;
        byte[] array = new byte[4 + num + 1 + num2];
        BigEndianConverter.WriteBytesBigEndianUInt32(0x74455874U, array, 0);
        int num3 = 4;
        Buffer.BlockCopy(this.keyName.ToCharArray(), 0, array, num3, num);
        num3 += num;
        array[num3++] = 0;
        Buffer.BlockCopy(this.valueText.ToCharArray(), 0, array, num3, num2);
        return array;
    }
}
