/*
 * Represents numeric formula operands through private int and double subclasses, picking the int
 * form whenever a double holds a whole value. A shared Bits field is set by ElementAt, cleared by
 * Simplify and reported by Width; when nonzero, ToString lets BitOps2.xxh write it ahead of the
 * number.
 */
using System;
using System.Text;

internal abstract class NumericValue : ExpressionNode4 {
    internal int Bits;
    public abstract double Magnitude();
    [global::System.Runtime.CompilerServices.SpecialName]public override CellFlags ValueType() {
        return CellFlags.Number;
    }
    public abstract int Order();
    public static NumericValue FromInt(int value) {
        return new IntValue(value);
    }
    public static NumericValue FromDouble(double value) {
        // The round trip picks the type: 3.0 becomes IntValue(3), 3.5 stays a DoubleValue, and NaN
        // never equals itself so it stays a DoubleValue.
        if ((double)(int)value == value)return new IntValue((int)value);
        return new DoubleValue(value);
    }
    [global::System.Runtime.CompilerServices.SpecialName]public override int Width() {
        return Bits;
    }
    public override Expression2 ElementAt(int index) {
        // An index of zero leaves Bits unchanged; either way the same node is returned, so the
        // change is made in place.
        if (index != 0) Bits = BitOps2.xxi(Bits, index);
        return this;
    }
    public override Expression2 Simplify() {
        Bits = 0;
        return this;
    }
    public abstract NumericValue Reciprocal();
    /// <summary>
    /// The characters and parser are ignored; output comes only from AppendTo.
    /// </summary>
    public override void AppendToWithContext(char[] chars, FormulaParser parser, System.Text.StringBuilder builder) {
        AppendTo(builder);
    }
    private sealed class DoubleValue : NumericValue {
        private readonly double value;
        internal DoubleValue(double value) {
            this.value = value;
        }
        public override string ToString() {
            if (Bits != 0) {
                System.Text.StringBuilder builder = new System.Text.StringBuilder(32);
                BitOps2.xxh(Bits, builder);builder.Append(StringConverter.DoubleToInvariantText(value));return builder.ToString();
            }return StringConverter.DoubleToInvariantText(value);
        }
    }
    private sealed class IntValue : NumericValue {
        private readonly int value;
        internal IntValue(int value) {
            this.value = value;
        }
        public override string ToString() {
            if (Bits != 0) {
                System.Text.StringBuilder builder = new System.Text.StringBuilder(32);
                BitOps2.xxh(Bits, builder);builder.Append(StringConverter.IntToText(value));return builder.ToString();
            }return StringConverter.IntToText(value);
        }
    }
}
