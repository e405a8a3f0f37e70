/*
 * Holds a header record's version and graphics version. It starts with the fixed signature and
 * graphics version 1.1. NotifyChanged unpacks a raw 32-bit value into both fields, and equality
 * and hashing compare both.
 */
#pragma warning disable

using System;

/// <summary>
/// The EMF+ header record.
/// </summary>
internal sealed class EmfPlusHeaderRecord : ChangeNotifier3
{
    /// <summary>
    /// The only version value SetVersion accepts; any other value throws.
    /// </summary>
    private const int Signature = 0xDBC01;

    private GraphicsVersion graphicsVersion;
    private int version;

    internal EmfPlusHeaderRecord()
    {
        SetVersion(Signature);
        graphicsVersion = GraphicsVersion.GraphicsVersion1_1;
    }

    internal int GetVersion()
    {
        return version;
    }

    private void SetVersion(int value)
    {
        if (value != Signature)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923730515));
        }
        version = value;
    }

    internal GraphicsVersion GetGraphicsVersion()
    {
        return graphicsVersion;
    }

    private void SetGraphicsVersion(GraphicsVersion value)
    {
        graphicsVersion = value;
    }

    internal override void NotifyChanged(object value)
    {
        int raw = (int)value;
        // The upper 20 bits become the version and the low 12 bits become the graphics version.
        // The mask is a long, so a negative raw value still gives a non-negative 20-bit result.
        // For example, (Signature << 12) | 2 yields version Signature and graphics version 2. Any
        // other upper bits make SetVersion throw before the graphics version is stored.
        SetVersion((int)((raw & 0xFFFFF000L) >> 12));
        SetGraphicsVersion((GraphicsVersion)(raw & 0xFFF));
    }

    public override string ToString()
    {
        return string.Format(ResourceStrings2.GetString(-923730510), graphicsVersion, version);
    }

    private bool IsEqualTo(EmfPlusHeaderRecord other)
    {
        return graphicsVersion == other.graphicsVersion && version == other.version;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (ReferenceEquals(this, obj))
        {
            return true;
        }
        return obj is EmfPlusHeaderRecord && IsEqualTo((EmfPlusHeaderRecord)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            return ((int)graphicsVersion * 397) ^ version;
        }
    }

    internal override int GetKind()
    {
        return 4;
    }
}
