/*
 * A vertex with one attribute, the TEXCOORD_0 Vector2, exposed through IVertexBuffer as a single
 * Vector2 slot at index 0 with no Vector4 slots. Equality and hashing use that coordinate alone,
 * and deltas against a baseline vertex are built and applied through VertexDelta.
 */
using System;
using System.Numerics;
using ZenviNor.FileFormats.GLB.Geometry.VertexTypes;

internal struct TexCoordVertex : IVertexBuffer, IEquatable<TexCoordVertex>
{
    [VertexAttribute("TEXCOORD_0")]
    public Vector2 texCoord;

    public TexCoordVertex(Vector2 texCoord)
    {
        this.texCoord = texCoord;
    }

    public TexCoordVertex(float u, float v)
    {
        texCoord = new Vector2(u, v);
    }

    public TexCoordVertex(IVertexBuffer source)
    {
        ArgumentGuard.NotNull(source, ResourceStrings2.GetString(-923359733));
        // A null source is rejected first; otherwise the source's first Vector2 is taken when it
        // reports a positive stride, and zero is used when it does not.
        texCoord = source.GetStride() > 0 ? source.GetVector2(0) : Vector2.Zero;
    }

    private string GetDebuggerDisplay()
    {
        return VertexFormatter.Format(this);
    }

    public static implicit operator TexCoordVertex(Vector2 texCoord)
    {
        return new TexCoordVertex(texCoord);
    }

    public int GetVertexCount()
    {
        return 0;
    }

    /// <summary>
    /// One Vector2 slot, so when another TexCoordVertex is passed to the IVertexBuffer constructor,
    /// its coordinate is copied.
    /// </summary>
    public int GetStride()
    {
        return 1;
    }

    public override int GetHashCode()
    {
        return texCoord.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        if (obj is TexCoordVertex other)
        {
            return AreEqual(in this, in other);
        }

        return false;
    }

    public bool Equals(TexCoordVertex other)
    {
        return AreEqual(in this, in other);
    }

    /// <summary>
    /// The operators take their operands by readonly reference, so the struct is not copied for the
    /// comparison.
    /// </summary>
    public static bool operator ==(in TexCoordVertex left, in TexCoordVertex right)
    {
        return AreEqual(in left, in right);
    }

    public static bool operator !=(in TexCoordVertex left, in TexCoordVertex right)
    {
        return !AreEqual(in left, in right);
    }

    public static bool AreEqual(in TexCoordVertex left, in TexCoordVertex right)
    {
        return left.texCoord == right.texCoord;
    }

    public VertexDelta Copy(IVertexBuffer baseline)
    {
        // The baseline must be a TexCoordVertex: any other type fails the unboxing cast with
        // InvalidCastException, and null fails with NullReferenceException.
        TexCoordVertex baselineVertex = (TexCoordVertex)baseline;
        return new VertexDelta(in baselineVertex, in this);
    }

    public void Apply(in VertexDelta delta)
    {
        // Adds the delta's texture-coordinate offset to this vertex.
        texCoord += delta.TexCoordDelta;
    }

    void IVertexBuffer.SetVector4(int index, Vector4 value)
    {
    }

    /// <summary>
    /// Only index 0 is written and other indexes are ignored, whereas GetVector2 throws for them;
    /// when called through a boxed IVertexBuffer, this changes the boxed copy and not the original
    /// struct.
    /// </summary>
    void IVertexBuffer.SetVector2(int index, Vector2 value)
    {
        if (index == 0)
        {
            texCoord = value;
        }
    }

    /// <summary>
    /// Always throws, because this vertex holds no Vector4 data.
    /// </summary>
    public Vector4 GetVector4(int index)
    {
        throw new NotSupportedException();
    }

    public Vector2 GetVector2(int index)
    {
        if (index != 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923352444));
        }

        return texCoord;
    }

    /// <summary>
    /// Appending a delta is the same as applying it.
    /// </summary>
    void IVertexBuffer.Append(in VertexDelta delta)
    {
        Apply(in delta);
    }
}
