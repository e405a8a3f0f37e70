/*
 * Holds a four-part identifier: a 32-bit major, 16-bit minor and revision, and a 64-bit payload,
 * all set through the constructor or the setters. ToString formats each part with a format string
 * taken from the resource lookup, splitting the payload into its top 16 bits and its low 48 bits,
 * and Matches compares the four parts field by field.
 */
using System.Text;

internal struct CompositeId
{
    // Fields
    private uint major;
    private ushort minor;
    private ushort revision;
    private ulong payload;

    // Methods
    internal uint GetMajor()
    {
        return this.major;
    }

    internal void SetMajor(uint value)
    {
        this.major = value;
    }

    internal ushort GetMinor()
    {
        return this.minor;
    }

    internal void SetMinor(ushort value)
    {
        this.minor = value;
    }

    internal ushort GetRevision()
    {
        return this.revision;
    }

    internal void SetRevision(ushort value)
    {
        this.revision = value;
    }

    internal ulong GetPayload()
    {
        return this.payload;
    }

    internal void SetPayload(ulong value)
    {
        this.payload = value;
    }

    // Instance constructors
    internal CompositeId(uint major, ushort minor, ushort revision, ulong payload)
    {
        // A struct constructor must have every field assigned before it may call instance methods
        // such as the setters, so the whole value is zeroed first.
        this = (default);

        this.SetMajor(major);
        this.SetMinor(minor);
        this.SetRevision(revision);
        this.SetPayload(payload);
    }

    public override string ToString()
    {
        // For payload 0x0001000000000002 the shift gives a high part of 1, and the 48-bit mask
        // keeps a low part of 2.
        ushort payloadHigh = (ushort)(this.GetPayload() >> 48);
        ulong payloadLow = this.GetPayload() & 0xFFFFFFFFFFFFUL;

        return string.Format(
            ResourceStrings2.GetString(-923691302),
            this.GetMajor().ToString(ResourceStrings2.GetString(-923413125)),
            this.GetMinor().ToString(ResourceStrings2.GetString(-923321533)),
            this.GetRevision().ToString(ResourceStrings2.GetString(-923321533)),
            payloadHigh.ToString(ResourceStrings2.GetString(-923321533)),
            payloadLow.ToString(ResourceStrings2.GetString(-923691332)));
    }

    /// <summary>
    /// Returns false at the first part that differs, checked in the order major, minor, revision,
    /// payload.
    /// </summary>
    internal bool Matches(CompositeId other)
    {
        if (this.GetMajor() != other.GetMajor())
            return false;
        if (this.GetMinor() != other.GetMinor())
            return false;
        if (this.GetRevision() != other.GetRevision())
            return false;

        return this.GetPayload() == other.GetPayload();
    }
}
