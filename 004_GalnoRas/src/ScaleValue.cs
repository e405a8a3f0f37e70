/*
 * Holds a two-axis scale factor whose components are each stored as either an int or a float, and
 * formats it as text of the form scale(x) or scale(x, y). The constructors normalise their input:
 * a scale of 1 on both axes collapses to the default code, equal components get a uniform code,
 * and otherwise the code records which axes are float. Every reader checks the code's bits to
 * decide which of the overlapping fields holds the value. Equality compares codes first, then int
 * components exactly and float components with FloatMath.AreClose. The Read factories choose a
 * constructor from the kinds of NumericValue2 inputs.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;

/// <summary>
/// The explicit layout makes each axis's int and float fields share the same four bytes, so only
/// the view selected by the code is meaningful.
/// </summary>
[StructLayout(LayoutKind.Explicit, Pack = 4, CharSet = CharSet.Unicode)]
internal struct ScaleValue : IRotatableItem, IEquatableText, IEquatable<IEquatableText>, IEquatable<ScaleValue>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ScaleValue Default;

    /// <summary>
    /// Bit 8 marks a uniform value, bit 4 a float abscissa, bit 2 a float ordinate, and bit 1 is
    /// set in every non-default code; for example CodeFloatInt is 5 = 4 + 1 and CodeUniformFloat is
    /// 15 = 8 + 4 + 2 + 1.
    /// </summary>
    [FieldOffset(0)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte code;
    private const byte CodeDefault = 0;
    private const byte CodeIntInt = 1;
    private const byte CodeIntFloat = 3;
    private const byte CodeFloatInt = 5;
    private const byte CodeFloatFloat = 7;
    private const byte CodeUniformInt = 9;
    private const byte CodeUniformFloat = 15;
    private const byte AbscissaFloatMask = 4;
    private const byte OrdinateFloatMask = 2;

    [FieldOffset(4)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int xInt;
    [FieldOffset(4)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly float xFloat;
    [FieldOffset(8)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int yInt;
    [FieldOffset(8)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly float yFloat;

    /// <summary>
    /// Integers are compared exactly: (1, 1) becomes the default, (2, 2) UniformInt and (2, 3)
    /// IntInt.
    /// </summary>
    public ScaleValue(int sx, int sy)
    {
        bool areEqual = sx == sy;
        if (areEqual && sx == 1)
        {
            this.code = CodeDefault;
            this.xFloat = 0f;
            this.xInt = 0;
            this.yFloat = 0f;
            this.yInt = 0;
        }
        else
        {
            // Each float is written before its overlapping int, because the later write decides
            // the shared bytes.
            this.xFloat = 0f;
            this.xInt = sx;
            this.yFloat = 0f;
            this.yInt = sy;
            if (areEqual)
                this.code = CodeUniformInt;
            else
                this.code = CodeIntInt;
        }
    }

    public ScaleValue(float sx, float sy)
    {
        // When the components are close but not identical, both sx and sy are still stored, so
        // GetOrdinateFloat returns sy rather than sx.
        bool areEqual = FloatMath.AreClose(sx, sy);

        if (areEqual && FloatMath.AreClose(sx, 1f))
        {
            this.code = CodeDefault;
            this.yInt = 0;
            this.xFloat = 0.0f;
            this.xInt = 0;
            this.yFloat = 0.0f;
        }
        else
        {
            // The ints are zeroed first so that the float writes that follow are what remain in
            // the shared bytes.
            this.yInt = 0;
            this.xInt = 0;
            this.xFloat = sx;
            this.yFloat = sy;
            this.code = areEqual ? CodeUniformFloat : CodeFloatFloat;
        }
    }

    /// <summary>
    /// A float close to the int is stored as UniformInt with sx on both axes: (2, 2.0f) keeps 2 and
    /// 2, while (2, 2.5f) gives IntFloat.
    /// </summary>
    public ScaleValue(int sx, float sy)
    {
        bool areEqual = FloatMath.AreClose((float) sx, sy);
        if (areEqual && FloatMath.AreClose((float) sx, 1f))
        {
            this.code = CodeDefault;
            this.yInt = 0;
            this.xFloat = 0.0f;
            this.xInt = 0;
            this.yFloat = 0.0f;
        }
        else
        {
            this.xFloat = 0.0f;
            this.xInt = sx;
            if (areEqual)
            {
                this.yFloat = 0.0f;
                this.yInt = sx;
                this.code = CodeUniformInt;
            }
            else
            {
                this.yInt = 0;
                this.yFloat = sy;
                this.code = CodeIntFloat;
            }
        }
    }

    /// <summary>
    /// This mirrors the int-float constructor, keeping sy on both axes when the values are close,
    /// so (3.0f, 3) becomes UniformInt 3.
    /// </summary>
    public ScaleValue(float sx, int sy)
    {
        bool areEqual = FloatMath.AreClose(sx, (float) sy);
        if (areEqual && FloatMath.AreClose(sx, 1f))
        {
            this.code = CodeDefault;
            this.yInt = 0;
            this.xFloat = 0.0f;
            this.xInt = 0;
            this.yFloat = 0.0f;
        }
        else
        {
            this.yFloat = 0.0f;
            this.yInt = sy;

            if (areEqual)
            {
                this.xFloat = 0.0f;
                this.xInt = sy;
                this.code = CodeUniformInt;
            }
            else
            {
                this.xInt = 0;
                this.xFloat = sx;
                this.code = CodeFloatInt;
            }
        }
    }

    /// <summary>
    /// True only for the default code, which every getter and ToString treat as scale 1.
    /// </summary>
    public bool HashKey() => this.code == CodeDefault;

    public bool IsUniform()
    {
        if (HashKey()) return true;
        // Shifting off the three low flag bits leaves 1 only for codes 9 and 15.
        return (this.code >> 3) == 1;
    }

    public bool IsAbscissaInt()
    {
        if (HashKey()) return true;
        return (this.code & AbscissaFloatMask) == 0;
    }

    public bool IsOrdinateInt()
    {
        if (HashKey()) return true;
        return (this.code & OrdinateFloatMask) == 0;
    }

    public int GetAbscissaInt()
    {
        if (HashKey()) return 1;
        // Float-coded abscissas throw here, whereas GetAbscissaFloat widens int-coded ones.
        if (!IsAbscissaInt()) throw new InvalidOperationException("Abscissa is Float");
        return this.xInt;
    }

    public float GetAbscissaFloat()
    {
        if (HashKey()) return 1f;
        if (IsAbscissaInt()) return (float) this.xInt;
        return this.xFloat;
    }

    public int GetOrdinateInt()
    {
        if (HashKey()) return 1;
        if (!IsOrdinateInt()) throw new InvalidOperationException("Ordinate is Float");
        return this.yInt;
    }

    public float GetOrdinateFloat()
    {
        if (HashKey()) return 1f;
        if (IsOrdinateInt()) return (float) this.yInt;
        return this.yFloat;
    }

    public override string ToString()
    {
        // The default value prints as scale(1), the uniform UniformFloat 1.5 as scale(1.5), and
        // IntFloat (2, 2.5) as scale(2, 2.5).
        if (HashKey()) return string.Format("scale({0})", "1");

        if (IsUniform())
        {
            string value;
            if (IsAbscissaInt())
                value = GetAbscissaInt().ToString();
            else
                value = GetAbscissaFloat().ToString(CultureInfo.InvariantCulture);
            return string.Format("scale({0})", value);
        }

        string x;
        if (IsAbscissaInt())
            x = GetAbscissaInt().ToString();
        else
            x = GetAbscissaFloat().ToString(CultureInfo.InvariantCulture);

        string str;
        if (IsOrdinateInt())
            str = GetOrdinateInt().ToString();
        else
            str = GetOrdinateFloat().ToString(CultureInfo.InvariantCulture);

        return string.Format("scale({0})", x + ", " + str);
    }

    /// <summary>
    /// Because the codes must match first, FloatInt (2f, 3) is not equal to IntInt (2, 3).
    /// </summary>
    private static bool AreEqual(ScaleValue left, ScaleValue right)
    {
        // Int-coded components are compared exactly, and float-coded ones with AreClose.
        return left.code == right.code && ((left.code & AbscissaFloatMask) == 0 ? left.xInt == right.xInt : FloatMath.AreClose(left.xFloat, right.xFloat)) && ((left.code & OrdinateFloatMask) == 0 ? left.yInt == right.yInt : FloatMath.AreClose(left.yFloat, right.yFloat));
    }

    private static bool AreEqual(ScaleValue left, object right)
    {
        return right is ScaleValue && AreEqual(left, (ScaleValue) right);
    }

    public static bool operator ==(ScaleValue left, ScaleValue right) => AreEqual(left, right);

    public static bool operator !=(ScaleValue left, ScaleValue right) => !AreEqual(left, right);

    public bool Equals(ScaleValue other) => AreEqual(this, other);

    /// <summary>
    /// Boxing routes through the object overload, which succeeds only when other is a ScaleValue.
    /// </summary>
    public bool Equals(IEquatableText other) => AreEqual(this, (object) other);

    public override bool Equals(object obj)
    {
        if (obj == null) return false;
        return obj is ScaleValue && this.Equals((ScaleValue) obj);
    }

    public override int GetHashCode()
    {
        // Each of the five fields is folded in turn by multiplying by 397 and XORing; the int and
        // float views of an axis read the same bytes.
        return (((this.code.GetHashCode() * 397 ^ this.xInt) * 397 ^ this.xFloat.GetHashCode()) * 397 ^ this.yInt) * 397 ^ this.yFloat.GetHashCode();
    }

    public static ScaleValue Read(NumericValue2 size)
    {
        // A single value yields a uniform scale through the matching same-type constructor.
        if (size.GetKind() == NumericValue2.NumericKind.Integer)
            return new ScaleValue(size.GetInt(), size.GetInt());
        return new ScaleValue(size.GetFloat(), size.GetFloat());
    }

    public static ScaleValue Read(NumericValue2 sizeX, NumericValue2 sizeY)
    {
        // The constructor is chosen to match each component's kind, and any combination not listed
        // falls through to the float-float constructor.
        if (sizeX.GetKind() == NumericValue2.NumericKind.Integer && sizeY.GetKind() == NumericValue2.NumericKind.Integer)
            return new ScaleValue(sizeX.GetInt(), sizeY.GetInt());
        if (sizeX.GetKind() == NumericValue2.NumericKind.Integer && sizeY.GetKind() == NumericValue2.NumericKind.Float)
            return new ScaleValue(sizeX.GetInt(), sizeY.GetFloat());
        if (sizeX.GetKind() == NumericValue2.NumericKind.Float && sizeY.GetKind() == NumericValue2.NumericKind.Integer)
            return new ScaleValue(sizeX.GetFloat(), sizeY.GetInt());
        return new ScaleValue(sizeX.GetFloat(), sizeY.GetFloat());
    }
}
