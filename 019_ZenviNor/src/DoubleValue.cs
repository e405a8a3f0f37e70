/*
 * Wraps one immutable double and exposes it through several interfaces that each combine two
 * values into a new DoubleValue: Blend adds, Merge multiplies and CompareTo2 subtracts. Equality
 * and ordering also accept CloneableWrapper and NumericValue2 operands by reading their double
 * through GetValue. Every read of the stored number goes through Magnitude.
 */
using System;
using System.Globalization;
using System.Security;

internal sealed class DoubleValue : TypedValue, IWeightedNode2, IMeasurable2, IWeightedNode {
    private readonly double value;

    public DoubleValue() {
        value = 0d;
    }

    internal DoubleValue(double a) {
        value = a;
    }

    /// <summary>
    /// CloneableWrapper and NumericValue2 are checked before DoubleValue, and any other type, null
    /// included, is unequal.
    /// </summary>
    public override bool Equals(TypedValue a) {
        if (a is CloneableWrapper) {
            return EqualsValue((CloneableWrapper)(object)a);
        }
        if (a is NumericValue2) {
            return EqualsValue((NumericValue2)(object)a);
        }
        DoubleValue b = null;
        b = a as DoubleValue;
        if (b == null) {
            return false;
        }
        // A difference below double.Epsilon, the smallest positive double, means only exactly
        // equal values match, and NaN never does.
        return Math.Abs(Magnitude() - b.Magnitude()) < double.Epsilon;
    }

    public override int CompareTo(TypedValue a) {
        double b;
        if (a is CloneableWrapper) {
            b = ((CloneableWrapper)(object)a).GetValue();
        }
        else if (a is NumericValue2) {
            b = ((NumericValue2)(object)a).GetValue();
        }
        else if (a is DoubleValue) {
            b = ((DoubleValue)(object)a).Magnitude();
        }
        else {
            // Any other operand type, including null, throws instead of ordering.
            throw new Exception(ResourceStrings2.GetString(-923442249));
        }
        return Magnitude().CompareTo(b);
    }

    public TypedValue Blend(IWeightedNode2 a) {
        if (a == null) {
            throw new Exception(ResourceStrings2.GetString(-923439341));
        }
        // Neither operand changes: 2.5 blended with 1.5 returns a new value of 4.
        return new DoubleValue(GetWeight9() + a.GetWeight9());
    }

    public double GetWeight9() {
        return Magnitude();
    }

    public TypedValue Merge(IWeightedNode a) {
        if (a == null) {
            throw new Exception(ResourceStrings2.GetString(-923442333));
        }
        // Merging 2 with 3 returns 6.
        return new DoubleValue(GetWeight() * a.GetWeight());
    }

    public double GetWeight() {
        return Magnitude();
    }

    public TypedValue CompareTo2(IMeasurable2 a) {
        if (a == null) {
            throw new Exception(ResourceStrings2.GetString(-923443018));
        }
        // Receiver minus argument, so order matters: 5 against 3 gives 2, while 3 against 5 gives
        // -2.
        return new DoubleValue(GetWeight8() - a.GetWeight8());
    }

    public double GetWeight8() {
        return Magnitude();
    }

    public override int GetHashCode() {
        return value.GetHashCode();
    }

    internal double Magnitude() {
        return value;
    }

    internal override string ToInvariantString() {
        // The invariant culture keeps the decimal point fixed, so 1.5 is always written as "1.5".
        return Magnitude().ToString(CultureInfo.InvariantCulture);
    }

    internal override TypedValue Copy() {
        return new DoubleValue(Magnitude());
    }

    protected override string FormatText() {
        return Magnitude().ToString(CultureInfo.InvariantCulture);
    }

    private bool EqualsValue(NumericValue2 a) {
        if (a == null) {
            return false;
        }
        return Math.Abs(Magnitude() - a.GetValue()) < double.Epsilon;
    }

    private bool EqualsValue(CloneableWrapper a) {
        if (a == null) {
            return false;
        }
        return Math.Abs(Magnitude() - a.GetValue()) < double.Epsilon;
    }
}
