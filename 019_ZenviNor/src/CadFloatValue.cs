/*
 * Parses a single float from a delimited text token and applies it to the document's current
 * frame. The value is applied only if it lies within ±32767. ToString writes the value back with
 * four digits through a resource template.
 */
using System;

internal sealed class CadFloatValue : NumericFormatBase
{
    /// <summary>
    /// The start value lies below the accepted range, so Accept does nothing until IndexOf or
    /// SetFloatValue supplies a real value.
    /// </summary>
    private float floatValue = -32768f;

    public CadFloatValue()
        : base()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922803155);
    }

    public float GetFloatValue()
    {
        return floatValue;
    }

    public void SetFloatValue(float value)
    {
        floatValue = value;
    }

    public override int IndexOf(string text)
    {
        // The first two characters and the last one are dropped; a 9-character token parses
        // characters 2 to 7. Tokens shorter than three characters make Substring or float.Parse
        // throw.
        floatValue = float.Parse(text.Substring(2, text.Length - 1 - 2), NumericFormatBase.DefaultFormat);
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        // Values outside the range are ignored silently, and the start value is one of them.
        if (floatValue >= -32767f && floatValue <= 32767f)
        {
            state.GetCurrentFrame().SetValue(floatValue);
        }
    }

    public override string ToString()
    {
        // The number is formatted with four digits and then placed into the template where the
        // placeholder string stands.
        string text = this.FormatSingle(floatValue, NumericFormatBase.FourDigitFormat);

        return NumericFormatBase.TextSeparator
               + ResourceStrings2.GetString(-922803149)
                     .Replace(ResourceStrings2.GetString(-923331296), text);
    }
}
