internal sealed class ArithmeticEncoder
{
    private int mask;

    private int position;

    private int currentByte;

    private byte[] buffer;

    public ArithmeticEncoder(byte[] bytes)
    {
        buffer = bytes;
        Reset();
    }

    public void AddRangeToLow()
    {
        currentByte += (byte)mask;
    }

    public void EncodeBit()
    {
        if (IsLastBit())
        {
            WriteCurrentByte();
            int current = GetPosition();
            SetPosition(current + 1);
            return;
        }
        mask >>= 1;
    }

    public void Flush()
    {
        if (mask != 128 && position < buffer.Length)
        {
            WriteCurrentByte();
        }
    }

    private void Reset()
    {
        mask = 128;
        currentByte = 0;
    }

    private void WriteCurrentByte()
    {
        buffer[GetPosition()] = (byte)currentByte;
    }

    public int GetPosition()
    {
        return position;
    }

    public void SetPosition(int value)
    {
        Flush();
        Reset();
        position = value;
    }

    private bool IsLastBit()
    {
        return mask == 1;
    }
}
