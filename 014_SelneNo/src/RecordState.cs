/*
 * Holds one record's source, target, length, payload and checksum through paired getter and setter
 * methods. Each value is stored exactly as given, with no checks. Nothing ties Length or Checksum
 * to Payload, and the payload array is kept by reference, so changes made through it reach this
 * record.
 */
using System;

internal sealed class RecordState
{
    // Fields
    private SourceDescriptor source;

    private TargetDescriptor target;

    private UInt32 length;

    private byte[] payload;

    private UInt32 checksum;

    // Méthodes
    public SourceDescriptor Source()
    {
        return this.source;
    }

    public void Source(SourceDescriptor value)
    {
        this.source = value;
    }

    public TargetDescriptor Target()
    {
        return this.target;
    }

    public void Target(TargetDescriptor value)
    {
        this.target = value;
    }

    public UInt32 Length()
    {
        return this.length;
    }

    public void Length(UInt32 value)
    {
        this.length = value;
    }

    public byte[] Payload()
    {
        return this.payload;
    }

    public void Payload(byte[] value)
    {
        this.payload = value;
    }

    public UInt32 Checksum()
    {
        return this.checksum;
    }

    public void Checksum(UInt32 value)
    {
        this.checksum = value;
    }
}
