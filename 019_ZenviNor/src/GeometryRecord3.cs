using System;
using System.Buffers;
using System.Runtime.CompilerServices;

/// <summary>
/// Record holding serialized bytes, text, coordinate and index arrays, flags and segments.
/// </summary>
internal sealed class GeometryRecord3 : StyledElement
{
    /// <summary>
    /// Binary of serialized item
    /// </summary>
    private byte[] bytes = null;

    /// <summary>
    /// Gets serialized binary data that represents this item
    /// </summary>
    /// <returns>
    /// Serialized item
    /// </returns>
    internal byte[] GetBytes()
    {
        var a = this;
        var r = a.bytes;
        return r;
    }

    /// <summary>
    /// Sets serialized binary data that represents this item
    /// </summary>
    /// <param name="a">Serialized item</param>
    internal void SetBytes(byte[] a)
    {
        bytes = a;
    }

    /// <summary>
    /// Title text
    /// </summary>
    private string title = null;

    /// <summary>
    /// Gets the title text.
    /// </summary>
    /// <returns>
    /// The title
    /// </returns>
    internal string GetTitle()
    {
        var a = this;
        var r = a.title;
        return r;
    }

    /// <summary>
    /// Sets the title text.
    /// </summary>
    /// <param name="a">The title</param>
    internal void SetTitle(string a)
    {
        title = a;
    }

    /// <summary>
    /// Label text
    /// </summary>
    private string label = null;

    /// <summary>
    /// Gets the label text.
    /// </summary>
    /// <returns>
    /// The label
    /// </returns>
    internal string GetLabel()
    {
        var a = this;
        var r = a.label;
        return r;
    }

    /// <summary>
    /// Sets the label text.
    /// </summary>
    /// <param name="a">The label</param>
    internal void SetLabel(string a)
    {
        label = a;
    }

    /// <summary>
    /// Coordinate values
    /// </summary>
    private float[] coordinates;

    /// <summary>
    /// Gets the coordinate values.
    /// </summary>
    /// <returns>
    /// The resulting value
    /// </returns>
    internal float[] GetCoordinates()
    {
        var a = this;
        var r = a.coordinates;
        return r;
    }

    /// <summary>
    /// Sets the coordinate values.
    /// </summary>
    /// <param name="a">Value to be set</param>
    internal void SetCoordinates(float[] a)
    {
        coordinates = a;
    }

    /// <summary>
    /// Index values
    /// </summary>
    private int[] indices;

    /// <summary>
    /// Gets the index values.
    /// </summary>
    /// <returns>
    /// The resulting value
    /// </returns>
    internal int[] GetIndices()
    {
        var a = this;
        var r = a.indices;
        return r;
    }

    /// <summary>
    /// Sets the index values.
    /// </summary>
    /// <param name="a">Value to be set</param>
    internal void SetIndices(int[] a)
    {
        indices = a;
    }

    /// <summary>
    /// Stored count
    /// </summary>
    private int count;

    /// <summary>
    /// Gets the stored count.
    /// </summary>
    /// <returns>
    /// The resulting number
    /// </returns>
    internal int GetCount()
    {
        var a = this;
        var r = a.count;
        return r;
    }

    /// <summary>
    /// Sets the stored count.
    /// </summary>
    /// <param name="a">Value to be set</param>
    internal void SetCount(int a)
    {
        count = a;
    }

    /// <summary>
    /// First flag byte.
    /// </summary>
    private byte flags1 = 0;

    /// <summary>
    /// Gets the first flag byte.
    /// </summary>
    /// <returns>
    /// The flag byte
    /// </returns>
    internal byte GetFlags1()
    {
        var a = this;
        var r = a.flags1;
        return r;
    }

    /// <summary>
    /// Sets the first flag byte.
    /// </summary>
    /// <param name="a">Value to be set</param>
    internal void SetFlags1(byte a)
    {
        flags1 = a;
    }

    /// <summary>
    /// Second flag byte.
    /// </summary>
    private byte flags2 = 0;

    /// <summary>
    /// Gets the second flag byte.
    /// </summary>
    /// <returns>
    /// The flag byte
    /// </returns>
    internal byte GetFlags2()
    {
        var a = this;
        var r = a.flags2;
        return r;
    }

    /// <summary>
    /// Sets the second flag byte.
    /// </summary>
    /// <param name="a">Value to be set</param>
    internal void SetFlags2(byte a)
    {
        flags2 = a;
    }

    /// <summary>
    /// Third flag byte.
    /// </summary>
    private byte flags3 = 0;

    /// <summary>
    /// Gets the third flag byte.
    /// </summary>
    /// <returns>
    /// The flag byte
    /// </returns>
    internal byte GetFlags3()
    {
        var a = this;
        var r = a.flags3;
        return r;
    }

    /// <summary>
    /// Sets the third flag byte.
    /// </summary>
    /// <param name="a">Value to be set</param>
    internal void SetFlags3(byte a)
    {
        flags3 = a;
    }

    /// <summary>
    /// Fourth flag byte.
    /// </summary>
    private byte flags4 = 0;

    /// <summary>
    /// Gets the fourth flag byte.
    /// </summary>
    /// <returns>
    /// The flag byte
    /// </returns>
    internal byte GetFlags4()
    {
        var a = this;
        var r = a.flags4;
        return r;
    }

    /// <summary>
    /// Sets the fourth flag byte.
    /// </summary>
    /// <param name="a">Value to be set</param>
    internal void SetFlags4(byte a)
    {
        flags4 = a;
    }

    /// <summary>
    /// Weight values
    /// </summary>
    private float[] weights;

    /// <summary>
    /// Gets the weight values.
    /// </summary>
    /// <returns>
    /// The weight values
    /// </returns>
    internal float[] GetWeights()
    {
        var a = this;
        var r = a.weights;
        return r;
    }

    /// <summary>
    /// Sets the weight values.
    /// </summary>
    /// <param name="a">The weight values</param>
    internal void SetWeights(float[] a)
    {
        weights = a;
    }

    /// <summary>
    /// Checksum bytes
    /// </summary>
    private byte[] checksum;

    /// <summary>
    /// Gets the checksum bytes.
    /// </summary>
    /// <returns>
    /// The checksum bytes
    /// </returns>
    internal byte[] GetChecksum()
    {
        var a = this;
        var r = a.checksum;
        return r;
    }

    /// <summary>
    /// Sets the checksum bytes.
    /// </summary>
    /// <param name="a">The checksum bytes</param>
    internal void SetChecksum(byte[] a)
    {
        checksum = a;
    }

    /// <summary>
    /// Segment buffers
    /// </summary>
    private GrowableBuffer[] segments;

    /// <summary>
    /// Gets the segment buffers.
    /// </summary>
    /// <returns>
    /// The segment buffers
    /// </returns>
    internal GrowableBuffer[] GetSegments()
    {
        var a = this;
        var r = a.segments;
        return r;
    }

    /// <summary>
    /// Sets the segment buffers.
    /// </summary>
    /// <param name="a">The segment buffers</param>
    internal void SetSegments(GrowableBuffer[] a)
    {
        segments = a;
    }

    /// <summary>
    /// Format version
    /// </summary>
    /// <returns>
    /// The constant 2
    /// </returns>
    internal int GetFormatVersion()
    {
        // The version getters return fixed numbers and do not depend on the stored data.
        return 2;
    }

    /// <summary>
    /// Minor version
    /// </summary>
    /// <returns>
    /// The constant 2
    /// </returns>
    internal int GetMinorVersion()
    {
        return 2;
    }

    /// <summary>
    /// Revision
    /// </summary>
    /// <returns>
    /// The constant 2
    /// </returns>
    internal int GetRevision()
    {
        return 2;
    }

    /// <summary>
    /// Build number
    /// </summary>
    /// <returns>
    /// The constant 2
    /// </returns>
    internal int GetBuildNumber()
    {
        return 2;
    }

    /// <summary>
    /// Schema version
    /// </summary>
    /// <returns>
    /// The constant 3
    /// </returns>
    internal int GetSchemaVersion()
    {
        return 3;
    }

    /// <summary>
    /// Gets the drawing context of this item
    /// </summary>
    /// <returns>
    /// Always null
    /// </returns>
    [SpecialName]
    internal override BoundedDrawable2 CreateContext()
    {
        // This record gives no drawing context; callers must handle the null.
        return null;
    }

    /// <summary>
    /// Gets item type code
    /// </summary>
    /// <returns>
    /// Binary of serialized type code of this class
    /// </returns>
    [SpecialName]
    internal override byte GetKind()
    {
        // The kind code is the ASCII code of 'i'.
        return Convert.ToByte('i');
    }
}
