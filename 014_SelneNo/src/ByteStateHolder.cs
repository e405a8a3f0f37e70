/*
 * Holds a state byte and a byte array that starts as one zero byte; CopyFrom takes another
 * holder's state and a freshly allocated copy of its array.
 */
using System;

internal sealed class ByteStateHolder
{
    private byte state;
    private byte[] data = new byte[1];

    public ByteStateHolder()
    {
    }

    public byte[] GetData()
        => data;

    private void SetData(byte[] value)
        => data = value;

    private byte GetState()
        => state;

    private void SetState(byte value)
        => state = value;

    public void CopyFrom(ByteStateHolder value)
    {
        SetState(value.GetState());
        SetData(new byte[value.GetData().Length]);
        Array.Copy(value.GetData(), GetData(), value.GetData().Length);
    }
}
