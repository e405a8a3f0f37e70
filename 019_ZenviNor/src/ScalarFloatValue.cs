/*
 * Holds a float parsed from text and, if it lies within plus or minus 32767, applies it to the
 * current frame of the document state.
 */
using System.Text;

using System;

internal sealed class ScalarFloatValue : NumericFormatBase
{
    /// <summary>
    /// -32768 lies just outside the accepted range, so Accept skips an instance that was never
    /// parsed or set.
    /// </summary>
    private float value = -32768f;

    public override string GetName()
    {
        return ResourceStrings2.GetString(-922803129);
    }

    public float GetValue()
    {
        return value;
    }

    public void SetValue(float newValue)
    {
        value = newValue;
    }

    /// <summary>
    /// Parses the characters between index 2 and the last one with DefaultFormat; always returns 0.
    /// </summary>
    public override int IndexOf(string text)
    {
        value = float.Parse(text.Substring(2, text.Length - 1 - 2), NumericFormatBase.DefaultFormat);
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        if (value >= -32767f && value <= 32767f)
        {
            state.GetCurrentFrame().ApplyValue(value);
        }
    }

    public override string ToString()
    {
        string input = FormatSingle(value, NumericFormatBase.FourDigitFormat);
        return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922803123).Replace(ResourceStrings2.GetString(-923331296), input);
    }
}
