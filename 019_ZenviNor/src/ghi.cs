/// <summary>
/// Holds three small data records: a two-float point that equals another only with the same runtime
/// type and both coordinates equal, a validator that accepts a name only when it exactly matches a
/// FillRule2 member name and then stores the parsed value, and a sample set whose copy is what it
/// hands to an ArcDrawable.
/// </summary>
internal sealed class FloatPoint2 : ControlWordBase {
    private float x;
    private float y;
    internal FloatPoint2() {
        SetTag(EmfPlusRecordType.EmfPlusOffsetClip);
    }
    internal float GetX() {
        return x;
    }
    internal void SetX(float value) {
        x = value;
    }
    internal float GetY() {
        return y;
    }
    internal void SetY(float value) {
        y = value;
    }
    protected bool EqualsPoint(FloatPoint2 other) {
        if (!x.Equals(other.x)) {
            return false;
        }
        return y.Equals(other.y);
    }
    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }
        if ((object)this == obj) {
            return true;
        }
        // Comparing exact runtime types rejects any object that is not a FloatPoint2 before the
        // cast below.
        if (obj.GetType() != GetType()) {
            return false;
        }
        return EqualsPoint((FloatPoint2)obj);
    }
    public override int GetHashCode() {
        // Multiplying x's hash by 397 before the XOR keeps swapped points such as (1,2) and (2,1)
        // from always colliding, as a plain XOR would.
        return (x.GetHashCode() * 397) ^ y.GetHashCode();
    }
    public override string ToString() {
        string format = ResourceStrings2.GetString(-922809137);
        return string.Format(format, base.ToString(), x, y);
    }
    internal override int GetBodySize() {
        // The body is the two 4-byte floats, x and y.
        return 8;
    }
}

internal sealed class KindHolder : NameValidator {
    private FillRule2 kind;
    internal FillRule2 GetKind() {
        return kind;
    }
    private void SetKind(FillRule2 value) {
        kind = value;
    }
    internal override bool IsValidName(string name) {
        try {
            if (string.IsNullOrEmpty(name)) {
                return false;
            }
            bool found = false;
            // Requiring an exact, case-sensitive member name first stops Enum.Parse from also
            // accepting numeric strings or comma-separated lists.
            string[] names = System.Enum.GetNames(typeof(FillRule2));
            for (int i = 0; i < names.Length; i++) {
                if (names[i] == name) {
                    found = true;
                    break;
                }
            }
            if (!found) {
                return false;
            }
            SetKind((FillRule2)System.Enum.Parse(typeof(FillRule2), name));
        } catch (System.Exception) {
            return false;
        }
        return true;
    }
}

internal sealed class SampleSet : StyledElement {
    private float[] values;
    private float[] weights;
    private byte flags;
    private float scale;
    internal SampleSet(SampleSet other) : base(other) {
        // Both arrays are copied by reference, so the copy and the original share their elements.
        SetValues(other.GetValues());
        SetWeights(other.GetWeights());
        SetScale(other.GetScale());
        SetFlags(other.GetFlags());
    }
    internal float[] GetValues() {
        return values;
    }
    internal void SetValues(float[] value) {
        values = value;
    }
    internal float[] GetWeights() {
        return weights;
    }
    internal void SetWeights(float[] value) {
        weights = value;
    }
    internal byte GetFlags() {
        return flags;
    }
    internal void SetFlags(byte value) {
        flags = value;
    }
    internal float GetScale() {
        return scale;
    }
    internal void SetScale(float value) {
        scale = value;
    }
    internal override BoundedDrawable2 CreateContext() {
        // The context gets its own copy, so later setter calls here do not replace its fields,
        // though the arrays stay shared.
        return new ArcDrawable(new SampleSet(this));
    }
    internal override byte GetKind() {
        return System.Convert.ToByte('Y');
    }
}
