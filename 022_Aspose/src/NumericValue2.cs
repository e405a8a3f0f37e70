/*
 * Value node holding a double, created with type code 8. Clone copies the number and the value
 * passed through pxo. ApplyNode first copies the other node's aqtz value through pxo. It then
 * reads a number by switching on the other node's type code and casting the node to the matching
 * class.
 */
using System;

internal sealed class NumericValue2 : ValueNode2 {
    private double number;
    public NumericValue2() : base(8) {
    }
    public double Value() {
        return number;
    }
    public void Value(double newValue) {
        number = newValue;
    }
    public override object ApplyValue {
        get {
            return Value();
        }
        set {
            Value(Convert.ToDouble(value));
        }
    }
    public override ValueNode2 Clone() {
        NumericValue2 copy = new NumericValue2();
        copy.Value(number);
        copy.pxo(this.aqtz());
        return copy;
    }
    public override ValueNode2 ApplyNode(ValueNode2 node) {
        this.pxo(node.aqtz());
        switch (node.pxo()) {
            case 8:
                this.Value(((NumericValue2)node).Value());
                break;
            case 22:
                this.Value(((FloatVariant)node).GetFloatValue());
                break;
            case 12:
                this.Value(((ByteVariant)node).GetValue());
                break;
            case 26:
                this.Value(((ShortVariant)node).GetShort());
                break;
            case 1:
                this.Value(((ChildSettings)node).umy());
                break;
            case 13:
                this.Value(((Int64Value)node).aeha());
                break;
            case 17:
                this.Value(((DoubleVariant)node).afrd());
                break;
            case 16:
                this.Value(((Int16Variant)node).mjk());
                break;
            case 3:
                this.Value(((UIntVariant)node).Value());
                break;
            case 14:
                this.Value((double)((DecimsytaFennt)node).aiwn());
                break;
            case 7:
                this.Value(Convert.ToDouble(((ValueNode)node).StoredValue()));
                break;
            // An unlisted type code throws ArgumentOutOfRangeException, but the pxo copy above has
            // already been applied by then.
            default:
                throw new System.ArgumentOutOfRangeException();
        }
        return this;
    }
}
