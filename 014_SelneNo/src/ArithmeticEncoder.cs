/// <summary>
/// Packs bits most-significant first into a caller-supplied byte array: AddRangeToLow adds the
/// current mask value to a pending byte, and EncodeBit moves the mask from 128 down to 1, after
/// which the byte is stored and the position moves on by one. SetPosition writes a partly filled
/// byte before it resets the mask and pending byte. Flush writes such a byte only if the position
/// is still inside the buffer, so it is called after the last bit.
/// </summary>
internal sealed class ArithmeticEncoder
{
    private int bitMask;
    private int position;
    private int currentByte;
    private byte[] buffer;

    public ArithmeticEncoder(byte[] buffer)
    {
        this.buffer = buffer;
        Reset();
    }

    public void AddRangeToLow()
    {
        currentByte += (byte)bitMask;
    }

    public void EncodeBit()
    {
        if (IsLastBit())
        {
            WriteCurrentByte();

            int val = GetPosition();
            SetPosition(val + 1);
            return;
        }

        bitMask >>= 1;
    }

    public void Flush()
    {
        if (bitMask != 128 && position < buffer.Length)
            WriteCurrentByte();
    }

    private void Reset()
    {
        bitMask = 128;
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

    public void SetPosition(int newPosition)
    {
        Flush();
        Reset();
        position = newPosition;
    }

    private bool IsLastBit()
    {
        return bitMask == 1;
    }
}
