/*
 * Holds one immutable float and formats it with CssMeasure's invariant format into text prefixed
 * "MiterLimit_".
 */
using System;

internal sealed class FloatLiteral : ResourceHolder
{
    private readonly float value;

    public FloatLiteral(float value)
        : base(ValueKind2.ExtCreatePen)
    {
        this.value = value;
    }
    
    public float GetValue()
    {
        return this.value;
    }

    public override string ToString()
    {
        return System.String.Format(
			CssMeasure.InvariantFormat, 
			"MiterLimit_{0}", 
			this.value);
    }
}
