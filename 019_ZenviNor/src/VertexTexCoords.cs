/*
 * Vertex value holding two texture coordinates, tagged TEXCOORD_0 and TEXCOORD_1, and exposing
 * them through IVertexBuffer as Vector2 slots 0 and 1 with a stride of 2. Vector4 access is not
 * supported: GetVector4 throws and SetVector4 ignores its input. Equality compares both
 * coordinates exactly, and ApplyDelta adds a VertexDelta's two components to them.
 */
using ZenviNor.FileFormats.GLB.Geometry.VertexTypes;
using System;
using System.Numerics;

internal struct VertexTexCoords : IVertexBuffer, IEquatable<VertexTexCoords>
{
    [VertexAttribute("TEXCOORD_0")]
    public Vector2 TexCoord0;

    [VertexAttribute("TEXCOORD_1")]
    public Vector2 TexCoord1;

    public VertexTexCoords(Vector2 texCoord0, Vector2 texCoord1)
    {
        TexCoord0 = texCoord0;
        TexCoord1 = texCoord1;
    }

    public VertexTexCoords(IVertexBuffer basis)
    {
        ArgumentGuard.allc(basis, ResourceStrings2.GetString(-923359733));

        // Slots beyond the source's stride become zero, so a basis with stride 1 supplies
        // TexCoord0 only and leaves TexCoord1 at Vector2.Zero.
        TexCoord0 = basis.GetStride() > 0 ? basis.GetVector2(0) : Vector2.Zero;
        TexCoord1 = basis.GetStride() > 1 ? basis.GetVector2(1) : Vector2.Zero;
    }

    private string ToDebuggerDisplay()
    {
        return VertexFormatter.dhgj(this);
    }

    public static implicit operator VertexTexCoords(ZenviNor.FileFormats.GLB.VertexTextureTuple tuple)
    {
        return new VertexTexCoords(tuple.fxgk, tuple.fxgl);
    }

    public int GetVertexCount()
    {
        return 0;
    }

    public int GetStride()
    {
        return 2;
    }

    public override int GetHashCode()
    {
        // XOR is symmetric, so swapping the two coordinates gives the same hash, while equal
        // values still hash equally as Equals requires.
        return TexCoord0.GetHashCode() ^ TexCoord1.GetHashCode();
    }

    public override bool Equals(object a)
    {
        if (a is VertexTexCoords)
        {
            var b = (VertexTexCoords)a;
            return AreEqual(in this, in b);
        }

        return false;
    }

    public bool Equals(VertexTexCoords a)
    {
        return AreEqual(in this, in a);
    }

    public static bool operator ==(in VertexTexCoords a, in VertexTexCoords b)
    {
        return AreEqual(a, b);
    }

    public static bool operator !=(in VertexTexCoords a, in VertexTexCoords b)
    {
        return !AreEqual(a, b);
    }

    public static bool AreEqual(in VertexTexCoords a, in VertexTexCoords b)
    {
        if (a.TexCoord0 == b.TexCoord0)
        {
            return a.TexCoord1 == b.TexCoord1;
        }

        return false;
    }

    public VertexDelta Copy(IVertexBuffer other)
    {
        // This is an unboxing cast: other must be a boxed VertexTexCoords, otherwise
        // InvalidCastException is thrown.
        var vertex = (VertexTexCoords)other;
        return new VertexDelta(in vertex, in this);
    }

    public void ApplyDelta(in VertexDelta delta)
    {
        TexCoord0 += delta.corj;
        TexCoord1 += delta.cork;
    }

    void IVertexBuffer.SetVector4(int index, Vector4 value) { }

    void IVertexBuffer.__n9609781f6adca65f13cfea25(int index, Vector2 value)
    {
        // Indices other than 0 and 1 are ignored without error, unlike GetVector2, which throws
        // for them.
        if (index == 0) TexCoord0 = value;
        if (index == 1) TexCoord1 = value;
    }

    public Vector4 GetVector4(int index)
    {
        throw new NotSupportedException();
    }

    public Vector2 GetVector2(int index)
    {
        if (index == 0) return TexCoord0;
        if (index == 1) return TexCoord1;
        throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923352439));
    }

    void IVertexBuffer.Append(in VertexDelta delta)
    {
        ApplyDelta(in delta);
    }
}
