/*
 * Holds one float parsed from a delimited text token and applies it to the document state as a
 * width and an origin. ToString writes the value back in a four-digit format through a resource
 * template.
 */
using ZenviNor.FileFormats.GLB.IO;
using ZenviNor.FileFormats.GLB.Validation;

internal sealed class FloatValueRecord2 : NumericFormatBase
{
    private float floatValue;

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922803006);
    }

    public float GetValue()
    {
        FloatValueRecord2 record = this;
        float result = record.floatValue;
        return result;
    }

    public void SetValue(float value)
    {
        floatValue = value;
    }

    public override int IndexOf(string text)
    {
        // The first two characters and the last one are dropped before parsing: for "ab3.5c" the
        // length is 6, so Substring(2, 3) yields "3.5".
        floatValue = float.Parse(text.Substring(2, text.Length - 1 - 2), NumericFormatBase.DefaultFormat);
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        // Only values from 0 to 32767 set the width, after LayoutMath.DivideByTen; the origin is
        // set from the context offset in every case.
        if (floatValue >= 0f && floatValue <= 32767f)
        {
            state.GetBounds().SetWidth(LayoutMath.DivideByTen(floatValue));
        }

        state.GetBounds().SetOriginX(state.GetContext().GetOffset().GetX());
        state.GetBounds().SetOriginY(state.GetContext().GetOffset().GetY());
    }

    public override string ToString()
    {
        string text = FormatSingle(floatValue, NumericFormatBase.FourDigitFormat);
        return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922803000).Replace(ResourceStrings2.GetString(-923331296), text);
    }
}
