/*
 * Parses, applies and prints a signed scale weight set between fixed delimiters. IndexOf reads the
 * weight and whether it is absolute. Accept turns it into a horizontal scale on the document
 * state, based on the current glyph. ToString rebuilds the text.
 */
using System;

internal sealed class SignedScaleOperator : NamedRecordBase2
{
    private float weight;

    private bool absolute;

    public override string GetName() => ResourceStrings2.GetString(-922802478);

    public float GetWeight() => this.weight;

    public void SetWeight(float value)
    {
        this.weight = value;
    }

    public bool GetAbsolute() => this.absolute;

    public void SetAbsolute(bool value)
    {
        this.absolute = value;
    }

    /// <summary>
    /// Drops two leading characters and one trailing. Text containing '+' is relative: everything
    /// after its first character is parsed, and absolute keeps its old value. Otherwise a
    /// non-negative value sets absolute, and a negative one leaves it alone. For example, inner
    /// text -2 gives weight -2. Always returns 0.
    /// </summary>
    public override int IndexOf(string source)
    {
        string text = source.Substring(2, source.Length - 1 - 2);
        if (text.IndexOf('+') > -1)
        {
            this.weight = float.Parse(text.Substring(1));
        }
        else
        {
            this.weight = float.Parse(text, NumericFormatBase.DefaultFormat);
            if (this.weight >= 0f)
            {
                this.absolute = true;
            }
        }
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        // Weights below -32767 and a relative zero do nothing. Otherwise the scale is weight × the
        // glyph's draw advance, or for a bold glyph, weight × its spacing through PointsPerValue.
        if (this.weight >= -32767f)
        {
            if (this.weight != 0f || this.absolute)
            {
                FontGlyph glyph = state.__necac11f8e5590b5bd97c59a9(state.HasPendingData());
                float num = this.weight * glyph.DrawAdvance();
                if (glyph.IsBold())
                {
                    num = this.weight * LayoutMath.PointsPerValue(glyph.Spacing());
                }
                state.SetScaleX(num, this.absolute);
            }
        }
    }

    public override string ToString()
    {
        string text = this.weight.ToString(NumericFormatBase.FourDigitFormat);
        // A prefix is added only to positive relative weights; negative ones already carry their
        // sign.
        if (!this.absolute)
        {
            if (this.weight > 0f)
            {
                text = ResourceStrings2.GetString(-923431416) + text;
            }
        }
        return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922802472).Replace(ResourceStrings2.GetString(-923331296), text);
    }
}
