/*
 * Parses a signed or unsigned integer from a delimited text token and applies it to the document
 * state as an X scale. The scale is computed against the context's base value. A flag records
 * whether the value counts as absolute, and it decides both how Accept applies the value and how
 * ToString writes it back.
 */
using System;

internal sealed class CadIntegerValue : NamedRecordBase2
{
    private int integerValue;

    /// <summary>
    /// Only ever set to true by IndexOf; it is exposed through the WithPlusSign accessors.
    /// </summary>
    private bool isAbsolute;

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922802504);
    }

    public int GetIntegerValue()
    {
        return integerValue;
    }

    public void SetIntegerValue(int value)
    {
        integerValue = value;
    }

    public bool GetWithPlusSign()
    {
        return isAbsolute;
    }

    public void SetWithPlusSign(bool value)
    {
        isAbsolute = value;
    }

    public override int IndexOf(string text)
    {
        // The body drops the first two characters and the last one of the token.
        string body = text.Substring(2, text.Length - 1 - 2);

        // If the body contains a '+', its first character is dropped before parsing, so "+5" gives
        // 5 and leaves the flag unchanged.
        if (body.IndexOf('+') > -1)
        {
            integerValue = int.Parse(body.Substring(1));
        }
        else
        {
            integerValue = int.Parse(body);

            // A body without '+' that parses to zero or more, such as "5", marks the value as
            // absolute. Negative values like "-3" leave the flag as it was.
            if (integerValue >= 0)
            {
                isAbsolute = true;
            }
        }

        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        // Values below -32767 are ignored altogether.
        if (integerValue < -32767f)
        {
            return;
        }

        // A zero that is not absolute is a no-op. Every other value is spread across the context's
        // base value, truncated to int, before being applied.
        if (integerValue != 0 || isAbsolute)
        {
            state.SetScaleX(
                LayoutMath.SpreadAcrossCount(integerValue, (int)state.GetContext().GetBaseValue()),
                isAbsolute);
        }
    }

    public override string ToString()
    {
        string text = integerValue.ToString();

        // Only positive values that are not absolute get the resource prefix; negative values
        // already carry their minus sign from ToString.
        if (!isAbsolute)
        {
            if (integerValue > 0)
            {
                text = ResourceStrings2.GetString(-923431416) + text;
            }
        }

        return NumericFormatBase.TextSeparator
               + ResourceStrings2.GetString(-922802546)
                     .Replace(ResourceStrings2.GetString(-923331296), text);
    }
}
