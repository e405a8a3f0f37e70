/*
 * Holds a version and three object-valued properties, plus an enabled flag and a level kept
 * through base-class accessors, and gives the node value equality and hashing over the four
 * fields. ToString formats all six values after the base text, using a format string from the
 * resource table.
 */
using System;

internal sealed class ElementNode5 : ObjectBase2
{
    private uint version;

    private DrawingLayerBase metadata;

    private FloatRect3 options;

    private MeasurementUnit payload;

    /// <summary>
    /// Read through the base accessor with argument 14 rather than from a field of this class;
    /// SetEnabled writes the same slot.
    /// </summary>
    internal bool IsEnabled()
    {
        return ajyr(14);
    }

    internal void SetEnabled(bool value)
    {
        ajyt(14, value);
    }

    internal byte Level()
    {
        return ajys();
    }

    internal void SetLevel(byte value)
    {
        ajyu(value);
    }

    public uint Version()
    {
        return version;
    }

    public void SetVersion(uint value)
    {
        version = value;
    }

    public DrawingLayerBase Metadata()
    {
        return metadata;
    }

    public void SetMetadata(DrawingLayerBase value)
    {
        metadata = value;
    }

    public FloatRect3 Options()
    {
        return options;
    }

    public void SetOptions(FloatRect3 value)
    {
        options = value;
    }

    public MeasurementUnit Payload()
    {
        return payload;
    }

    public void SetPayload(MeasurementUnit value)
    {
        payload = value;
    }

    public override string ToString()
    {
        string format = ResourceStrings2.GetString(-922810283);
        object[] args = new object[7];
        args[0] = base.ToString();
        args[1] = IsEnabled();
        args[2] = Level();
        args[3] = Version();
        args[4] = Metadata();
        args[5] = Options();
        args[6] = Payload();
        return string.Format(format, args);
    }

    /// <summary>
    /// Compares version, then metadata and options with object.Equals, so two nulls match, and then
    /// payload with ==. Base state, the enabled flag and the level are not compared.
    /// </summary>
    protected bool IsEqualTo(ElementNode5 other)
    {
        if (version != other.version)
        {
            return false;
        }

        if (!object.Equals(metadata, other.metadata))
        {
            return false;
        }

        if (object.Equals(options, other.options))
        {
            return payload == other.payload;
        }

        return false;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (obj == this)
        {
            return true;
        }

        // Requiring the exact runtime type keeps Equals symmetric.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return IsEqualTo((ElementNode5)obj);
    }

    public override int GetHashCode()
    {
        // Each field is folded in by multiplying by 397 and XOR-ing, with null references counting
        // as zero, so nodes equal by IsEqualTo get equal hashes.
        uint hash = version * 397u;
        int metadataHash = metadata != null ? metadata.GetHashCode() : 0;
        return (((int)hash ^ metadataHash) * 397 ^ (options != null ? options.GetHashCode() : 0)) * 397 ^ (int)payload;
    }
}
