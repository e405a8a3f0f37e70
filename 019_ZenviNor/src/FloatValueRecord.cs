/*
 * A named record holding a float and an absolute/relative flag. IndexOf parses the value from
 * text. Accept applies the value as a vertical scale on the document state, and ToString writes
 * the record back into text.
 */
using System;

internal sealed class FloatValueRecord : NamedRecordBase2
{
    private float recordValue;
    private bool isAbsolute;

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922802687);
    }

    public float get_Value()
    {
        float result = recordValue;
        return result;
    }

    public void set_Value(float newValue)
    {
        recordValue = newValue;
    }

    public bool get_IsAbsolute()
    {
        bool result = isAbsolute;
        return result;
    }

    public void set_IsAbsolute(bool absolute)
    {
        isAbsolute = absolute;
    }

    public override int IndexOf(string text)
    {
        // Drops the first two characters and the last one. For a 7-character input it keeps the 4
        // characters at indexes 2 to 5.
        string trimmed = text.Substring(2, text.Length - 1 - 2);
        if (trimmed.IndexOf('+') > -1)
        {
            // When a '+' is present, the first character is dropped before parsing and isAbsolute
            // keeps its previous value.
            recordValue = float.Parse(trimmed.Substring(1));
        }
        else
        {
            // A value of zero or more marks the record as absolute. A negative value leaves
            // isAbsolute as it was.
            recordValue = float.Parse(trimmed, (IFormatProvider)NumericFormatBase.DefaultFormat);
            if (recordValue >= 0f)
            {
                isAbsolute = true;
            }
        }

        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        // The value is applied only within ±32767. A zero value is skipped unless it is absolute.
        // For example, 0 with isAbsolute false changes nothing.
        if (recordValue >= -32767f &&
            recordValue <= 32767f &&
            (recordValue != 0f || isAbsolute))
        {
            state.SetScaleY(LayoutMath.ScaledOneAndHalfProduct(recordValue, state.GetContext().GetUnitScale()), isAbsolute);
        }
    }

    public override string ToString()
    {
        string text = recordValue.ToString((IFormatProvider)NumericFormatBase.FourDigitFormat);
        // Only relative positive values get the extra prefix, so an absolute 2 and a relative 2
        // produce different text.
        if (!isAbsolute && recordValue > 0f)
        {
            text = ResourceStrings2.GetString(-923431416) + text;
        }

        return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922802665).Replace(ResourceStrings2.GetString(-923331296), text);
    }
}
