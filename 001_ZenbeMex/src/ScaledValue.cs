/// <summary>
/// Fixed-point number stored as a BigNumber holding the real value shifted left by scale bits, with
/// scale checked to be non-negative. Create(5, 2) stores 20 with scale 2, and GetNumber shifts
/// right to give 5 again. Operations return new instances, except that Rescale returns this when
/// the scale is unchanged. Operations taking another ScaledValue throw ArgumentException through
/// CheckSameScale when scales differ, and multiplying two instances doubles the scale. ToString
/// prints the integer part, a point, and fraction.ToString(2) left-padded with zeros to scale
/// characters. Equality needs both raw value and scale to match.
/// </summary>
internal sealed class ScaledValue {
    private readonly BigNumber value;
    private readonly int scale;

    public ScaledValue(BigNumber value, int scale) {
        if (scale < 0) {
            throw new System.ArgumentException(StringTable2.Lookup(-2077770232));
        }
        this.value = value;
        this.scale = scale;
    }

    private ScaledValue(ScaledValue other) {
        value = other.value;
        scale = other.scale;
    }

    public static ScaledValue Create(BigNumber value, int scale) {
        return new ScaledValue(value.ShiftLeft(scale), scale);
    }

    private void CheckSameScale(ScaledValue other) {
        if (scale != other.scale) {
            throw new System.ArgumentException(StringTable2.Lookup(-2077770200));
        }
    }

    public ScaledValue Rescale(int newScale) {
        if (newScale < 0) {
            throw new System.ArgumentException(StringTable2.Lookup(-2077770232));
        }
        if (newScale == scale) {
            return this;
        }
        return new ScaledValue(value.ShiftLeft(newScale - scale), newScale);
    }

    public ScaledValue Subtract(ScaledValue other) {
        CheckSameScale(other);
        return new ScaledValue(value.Add(other.value), scale);
    }

    public ScaledValue Add(BigNumber other) {
        return new ScaledValue(value.Add(other.ShiftLeft(scale)), scale);
    }

    public ScaledValue Negate() {
        return new ScaledValue(value.Negate(), scale);
    }

    public ScaledValue Add(ScaledValue other) {
        return Subtract(other.Negate());
    }

    public ScaledValue Divide(BigNumber other) {
        return new ScaledValue(value.Subtract(other.ShiftLeft(scale)), scale);
    }

    public ScaledValue Multiply(ScaledValue other) {
        CheckSameScale(other);
        return new ScaledValue(value.Multiply(other.value), scale + scale);
    }

    public ScaledValue Multiply(BigNumber other) {
        return new ScaledValue(value.Multiply(other), scale);
    }

    public ScaledValue Modulo(ScaledValue other) {
        CheckSameScale(other);
        return new ScaledValue(value.ShiftLeft(scale).Divide(other.value), scale);
    }

    public ScaledValue Modulo(BigNumber other) {
        return new ScaledValue(value.Divide(other), scale);
    }

    public ScaledValue Shift(int bits) {
        return new ScaledValue(value.ShiftLeft(bits), scale);
    }

    public int CompareValues(ScaledValue other) {
        CheckSameScale(other);
        return value.CompareTo(other.value);
    }

    public int CompareValues(BigNumber other) {
        return value.CompareTo(other.ShiftLeft(scale));
    }

    public BigNumber GetNumber() {
        return value.ShiftRight(scale);
    }

    public BigNumber GetFractionalPart() {
        ScaledValue half = new ScaledValue(BigNumber.One, 1);
        return Subtract(half.Rescale(scale)).GetNumber();
    }

    public int GetIntegerPart() {
        return GetNumber().IntValue();
    }

    public long GetLongIntegerPart() {
        return GetNumber().LongValue();
    }

    public int GetScale() {
        return scale;
    }

    public override string ToString() {
        if (scale == 0) {
            return value.ToString();
        }
        BigNumber floor = GetNumber();
        int i;
        BigNumber fraction = value.Subtract(floor.ShiftLeft(scale));
        if (value.SignValue() < 0 && !fraction.Equals(BigNumber.Zero)) {
            fraction = BigNumber.One.ShiftLeft(scale).Subtract(fraction);
        }
        if (floor.SignValue() == -1 && !fraction.Equals(BigNumber.Zero)) {
            floor = floor.Add(BigNumber.One);
        }
        int j;
        char[] fractionChars;
        string fractionText;
        int length, padding;
        string integerText = floor.ToString();
        fractionChars = new char[scale];
        fractionText = fraction.ToString(2);
        length = fractionText.Length;
        padding = scale - length;
        for (j = 0; j < padding; j++) {
            fractionChars[j] = '0';
        }
        for (i = 0; i < length; i++) {
            fractionChars[padding + i] = fractionText[i];
        }
        System.Text.StringBuilder builder = new System.Text.StringBuilder(integerText);
        builder.Append('.');
        builder.Append(fractionChars);
        return builder.ToString();
    }

    public override bool Equals(object obj) {
        if (ReferenceEquals(this, obj)) {
            return true;
        }
        ScaledValue other = obj as ScaledValue;
        if (other == null) {
            return false;
        }
        return value.Equals(other.value) && scale == other.scale;
    }

    public override int GetHashCode() {
        return value.GetHashCode() ^ scale;
    }
}
