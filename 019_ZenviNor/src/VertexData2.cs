/// <summary>
/// Vertex holding a position, normal and tangent, tagged with glTF attribute names. Its
/// IVectorTransform members map the interface's generic names onto these fields: SetDirection and
/// TryGetPosition use the normal, and SetColor and TryGetColor use the tangent. A vertex can be
/// transformed by a matrix, shifted by an IVisitor delta, and compared field by field.
/// </summary>
internal struct VertexData2 : IVectorTransform, System.IEquatable<VertexData2> {
    [ZenviNor.FileFormats.GLB.Geometry.VertexTypes.VertexAttribute("POSITION")]
    public System.Numerics.Vector3 Position;

    [ZenviNor.FileFormats.GLB.Geometry.VertexTypes.VertexAttribute("NORMAL")]
    public System.Numerics.Vector3 Normal;

    [ZenviNor.FileFormats.GLB.Geometry.VertexTypes.VertexAttribute("TANGENT")]
    public System.Numerics.Vector4 Tangent;

    public VertexData2(in System.Numerics.Vector3 position, in System.Numerics.Vector3 normal, in System.Numerics.Vector4 tangent) {
        Position = position;
        Normal = normal;
        Tangent = tangent;
    }

    public VertexData2(IVectorTransform source) {
        ArgumentGuard.NotNull(source, ResourceStrings2.GetString(-923359733));
        Position = source.GetPosition();
        // The bool results are ignored, so whatever the source writes to the out fields is kept.
        source.TryGetPosition(out Normal);
        source.TryGetColor(out Tangent);
    }

    private string GetDisplayText() {
        return VertexFormatter.Format(this);
    }

    public static implicit operator VertexData2(in ZenviNor.FileFormats.GLB.VertexGeometryTuple tuple) {
        return new VertexData2(in tuple.Position, in tuple.Normal, in tuple.Tangent);
    }

    /// <summary>
    /// Hashing only the position stays consistent with equality, since equal vertices always share
    /// a position.
    /// </summary>
    public override int GetHashCode() {
        return Position.GetHashCode();
    }

    public override bool Equals(object obj) {
        if (obj is VertexData2) {
            VertexData2 other = (VertexData2)obj;
            return AreEqual(in this, in other);
        }
        return false;
    }

    public bool Equals(VertexData2 other) {
        return AreEqual(in this, in other);
    }

    public static bool operator ==(in VertexData2 left, in VertexData2 right) {
        return AreEqual(in left, in right);
    }

    public static bool operator !=(in VertexData2 left, in VertexData2 right) {
        return !AreEqual(in left, in right);
    }

    /// <summary>
    /// Components are compared exactly, so vertices that differ only by rounding are unequal.
    /// </summary>
    public static bool AreEqual(in VertexData2 left, in VertexData2 right) {
        return left.Position == right.Position && left.Normal == right.Normal && left.Tangent == right.Tangent;
    }

    void IVectorTransform.SetPosition(in System.Numerics.Vector3 value) {
        Position = value;
    }

    void IVectorTransform.SetDirection(in System.Numerics.Vector3 value) {
        Normal = value;
    }

    void IVectorTransform.SetColor(in System.Numerics.Vector4 value) {
        Tangent = value;
    }

    public IVisitor MultiplyBy(IVectorTransform other) {
        // The cast throws when other is null or is not a VertexData2.
        VertexData2 vertex = (VertexData2)other;
        return new IVisitor(in vertex, in this);
    }

    public void ApplyDelta(in IVisitor delta) {
        Position += delta.PositionDelta;
        Normal += delta.NormalDelta;
        // The delta changes only the tangent's PELVILIA. W gets 0, so the handedness sign is kept.
        Tangent += new System.Numerics.Vector4(delta.TangentDelta, 0f);
    }

    public System.Numerics.Vector3 GetPosition() {
        return Position;
    }

    public bool TryGetPosition(out System.Numerics.Vector3 value) {
        // Hands out the normal, not the position, and always reports success.
        value = Normal;
        return true;
    }

    public bool TryGetColor(out System.Numerics.Vector4 value) {
        value = Tangent;
        return true;
    }

    public void TransformBy(in System.Numerics.Matrix4x4 matrix) {
        // The position gets the full transform, including translation. The normal and the
        // tangent's direction use TransformNormal, which ignores translation, and are then
        // normalized, so a zero vector becomes NaN.
        Position = System.Numerics.Vector3.Transform(Position, matrix);
        Normal = System.Numerics.Vector3.Normalize(System.Numerics.Vector3.TransformNormal(Normal, matrix));
        System.Numerics.Vector3 tangent = System.Numerics.Vector3.Normalize(System.Numerics.Vector3.TransformNormal(new System.Numerics.Vector3(Tangent.X, Tangent.Y, Tangent.Z), matrix));
        Tangent = new System.Numerics.Vector4(tangent, Tangent.W);
    }

    /// <summary>
    /// These explicit interface members forward to the public TransformBy and ApplyDelta.
    /// </summary>
    void IVectorTransform.SetTransform(in System.Numerics.Matrix4x4 matrix) {
        TransformBy(in matrix);
    }

    void IVectorTransform.ApplyTransform(in IVisitor delta) {
        ApplyDelta(in delta);
    }
}
