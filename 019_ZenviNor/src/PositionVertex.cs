/*
 * A vertex that holds only a position, tagged POSITION for vertex attribute mapping. It implements
 * IVectorTransform so generic code can set, transform and translate positions. The direction and
 * color setters do nothing, and TryGetColor reports false with a default value. Equality and
 * hashing use Position alone, and every equality path goes through AreEqual.
 */
using System;
using System.Numerics;
using ZenviNor.FileFormats.GLB.Geometry.VertexTypes;

internal struct PositionVertex : IVectorTransform, System.IEquatable<PositionVertex>
{
    [VertexAttribute("POSITION")]
    public Vector3 Position;

    public PositionVertex(in Vector3 a)
    {
        this.Position = a;
    }

    public PositionVertex(float a, float b, float c)
    {
        this.Position = new Vector3(a, b, c);
    }

    public PositionVertex(IVectorTransform a)
    {
        ArgumentGuard.CheckNotNull(a, ResourceStrings2.GetString(-923359733));

        Position = a.GetPosition();
    }

    private string ToDebugString() => VertexFormatter.Format(this);

    /// <summary>
    /// Lets a Vector3 be used wherever a PositionVertex is expected.
    /// </summary>
    public static implicit operator PositionVertex(in Vector3 vector3) => new PositionVertex(in vector3);

    public override int GetHashCode() => this.Position.GetHashCode();

    public override bool Equals(object a)
    {
        if (a is PositionVertex)
        {
            var other = (PositionVertex)a;

            return PositionVertex.AreEqual(in this, in other);
        }

        return false;
    }

    public bool Equals(PositionVertex a) => PositionVertex.AreEqual(in this, in a);

    /// <summary>
    /// The in parameters avoid copying the struct, and Vector3 equality compares the three floats
    /// exactly, with no tolerance.
    /// </summary>
    public static bool operator ==(in PositionVertex a, in PositionVertex b) => PositionVertex.AreEqual(in a, in b);

    public static bool operator !=(in PositionVertex a, in PositionVertex b) => !PositionVertex.AreEqual(in a, in b);

    public static bool AreEqual(in PositionVertex a, in PositionVertex b) => a.Position == b.Position;

    void IVectorTransform.SetPosition(in Vector3 a) => this.Position = a;

    void IVectorTransform.SetDirection(in Vector3 a)
    {
    }

    void IVectorTransform.SetColor(in System.Numerics.Vector4 a)
    {
    }

    public IVisitor MultiplyBy(IVectorTransform a)
    {
        // The cast requires the argument to be a PositionVertex; any other IVectorTransform throws
        // InvalidCastException. The other vertex is passed to IVisitor first.
        var other = (PositionVertex)a;

        return new IVisitor(in other, in this);
    }

    /// <summary>
    /// Shifts the position by the visitor's Delta.
    /// </summary>
    public void Translate(in IVisitor a) => this.Position += a.Delta;

    public System.Numerics.Vector3 GetPosition() => this.Position;

    public bool TryGetPosition(out Vector3 a)
    {
        a = default(Vector3);

        return false;
    }

    public bool TryGetColor(out System.Numerics.Vector4 a)
    {
        a = default(System.Numerics.Vector4);

        return false;
    }

    /// <summary>
    /// Vector3.Transform treats Position as a point, so the matrix's translation is applied along
    /// with rotation and scale.
    /// </summary>
    public void Transform(in Matrix4x4 a) => this.Position = Vector3.Transform(this.Position, a);

    /// <summary>
    /// The explicit interface members forward to the public methods, so both call paths behave the
    /// same.
    /// </summary>
    void IVectorTransform.SetTransform(in Matrix4x4 a) => this.Transform(in a);

    void IVectorTransform.ApplyTransform(in IVisitor a) => this.Translate(in a);
}
