/*
 * A single-vertex buffer holding one COLOR_0 color wherever an IVertexBuffer is expected. It
 * reports one vertex, reads and writes a Vector4 only at index 0, and compares by exact color.
 * Copy builds a VertexDelta from another color, and AddDelta or Append applies it by adding the
 * delta's corh component to the color.
 */
using System;
using System.Numerics;
using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.Geometry.VertexTypes;

internal struct Vector4Color : IVertexBuffer, IEquatable<Vector4Color>
{
    [VertexAttribute("COLOR_0", EncodingType.UNSIGNED_BYTE, true)]
    public Vector4 Color;

    public Vector4Color(Vector4 color)
    {
        this.Color = color;
    }

    public Vector4Color(IVertexBuffer source)
    {
        ArgumentGuard.allc(source, ResourceStrings2.GetString(-923359733));
        // An empty source gives Vector4.One, with every component 1; otherwise only the source's
        // first color is taken.
        this.Color = source.GetVertexCount() > 0 ? source.GetVector4(0) : Vector4.One;
    }

    private string GetDebuggerDisplay()
    {
        return VertexFormatter.dhgj(this);
    }

    public static implicit operator Vector4Color(Vector4 color)
    {
        return new Vector4Color(color);
    }

    public int GetVertexCount()
    {
        return 1;
    }

    public int GetStride()
    {
        return 0;
    }

    public override int GetHashCode()
    {
        return this.Color.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        if (obj is Vector4Color other)
        {
            return ValuesEqual(in this, in other);
        }

        return false;
    }

    public bool Equals(Vector4Color other)
    {
        return ValuesEqual(in this, in other);
    }

    public static bool operator ==(in Vector4Color left, in Vector4Color right)
    {
        return ValuesEqual(in left, in right);
    }

    public static bool operator !=(in Vector4Color left, in Vector4Color right)
    {
        return !ValuesEqual(in left, in right);
    }

    public static bool ValuesEqual(in Vector4Color left, in Vector4Color right)
    {
        // Compares components exactly with Vector4 ==, which matches GetHashCode, since that also
        // uses only Color.
        return left.Color == right.Color;
    }

    public VertexDelta Copy(IVertexBuffer other)
    {
        // The explicit cast unboxes other, so an IVertexBuffer of another type throws
        // InvalidCastException and null throws NullReferenceException. The delta gets other as its
        // first argument and this as its second.
        Vector4Color baseValue = (Vector4Color)other;
        return new VertexDelta(in baseValue, in this);
    }

    public void AddDelta(in VertexDelta delta)
    {
        this.Color += delta.corh;
    }

    void IVertexBuffer.SetVector4(int index, Vector4 value)
    {
        // Writes to any other index are ignored, whereas GetVector4 throws for those indices.
        if (index == 0)
        {
            this.Color = value;
        }
    }

    /// <summary>
    /// Vector2 writes are ignored entirely, while GetVector2 throws NotSupportedException.
    /// </summary>
    void IVertexBuffer.__n9609781f6adca65f13cfea25(int index, Vector2 value)
    {
    }

    public Vector4 GetVector4(int index)
    {
        if (index != 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923349104));
        }

        return this.Color;
    }

    public Vector2 GetVector2(int index)
    {
        throw new NotSupportedException();
    }

    void IVertexBuffer.Append(in VertexDelta delta)
    {
        this.AddDelta(in delta);
    }
}
