/*
 * Keeps signed 16-bit values in a big-endian byte array and raises a change event after each
 * write. ReadInt16 checks the slot index before touching the array, and WriteInt16 checks both the
 * index and the value range. Constant is slot 4. Handlers are added and removed without locks.
 */
using System;
using System.Threading;

[Tag]
internal abstract class ShortValueStore
{
    private byte[] data;
    private EventHandler<ShortValueEventArgs> changed;

    protected ShortValueStore(byte[] data)
    {
        this.data = data;
    }

    internal void AddChangedHandler(EventHandler<ShortValueEventArgs> handler)
    {
        EventHandler<ShortValueEventArgs> current = changed;
        EventHandler<ShortValueEventArgs> previous;
        do
        {
            previous = current;
            EventHandler<ShortValueEventArgs> combined = (EventHandler<ShortValueEventArgs>)Delegate.Combine(previous, handler);
            // CompareExchange installs the combined delegate only if no other thread changed the
            // field since it was read. Otherwise, the loop retries with the newer value.
            current = Interlocked.CompareExchange(ref changed, combined, previous);
        }
        while (!ReferenceEquals(current, previous));
    }

    internal void RemoveChangedHandler(EventHandler<ShortValueEventArgs> handler)
    {
        EventHandler<ShortValueEventArgs> current = changed;
        EventHandler<ShortValueEventArgs> previous;
        do
        {
            previous = current;
            EventHandler<ShortValueEventArgs> reduced = (EventHandler<ShortValueEventArgs>)Delegate.Remove(previous, handler);
            current = Interlocked.CompareExchange(ref changed, reduced, previous);
        }
        while (!ReferenceEquals(current, previous));
    }

    public short Constant
    {
        get
        {
            // Slot 4 sits at byte offset 8, so the array needs at least 10 bytes.
            return ReadInt16(4);
        }
        set
        {
            WriteInt16(4, value);
        }
    }

    public byte[] GetData()
    {
        return data;
    }

    internal void SetData(byte[] value)
    {
        data = value;
    }

    protected internal short ReadInt16(int index)
    {
        ValidateIndex(index);
        return ByteOrderConverter.ReadInt16BigEndian(data, index * 2);
    }

    protected internal void WriteInt16(int index, short value)
    {
        ValidateIndex(index);
        // Values outside -200..200 throw before the array changes and before any handler runs.
        ValidateValue(value);
        Array.Copy(ByteOrderConverter.Int16ToBigEndianBytes(value), 0, data, 2 * index, 2);
        OnChanged(value);
    }

    private void ValidateValue(short value)
    {
        if (value > 200 || value < -200)
        {
            throw new ResourceException2(StringDecoder.DecodeString(312974794));
        }
    }

    private void ValidateIndex(int index)
    {
        if (index > 4)
        {
            throw new ResourceException2(StringDecoder.DecodeString(312974731));
        }
    }

    private void OnChanged(short value)
    {
        // Copying to a local stops a concurrent removal from clearing the field between the null
        // check and the call.
        EventHandler<ShortValueEventArgs> handler = changed;
        if (handler != null)
        {
            handler.Invoke(this, new ShortValueEventArgs(value));
        }
    }
}
