/*
 * Wraps a single float, built either directly or by parsing text, and reports it as text through
 * GetDescriptor.
 */
using System;

internal sealed class FloatValue2 : BooleanValueBase
{
    private float value;

    public FloatValue2(float initialValue)
    {
        SetValue(initialValue);
    }

    public FloatValue2(string text)
    {
        // Null or empty text is rejected here; any other text that is not a number makes
        // float.Parse throw, using the current culture's number format.
        if (string.IsNullOrEmpty(text))
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923402520));
        }

        float parsed = float.Parse(text);
        SetValue(parsed);
    }

    public float GetValue()
    {
        return value;
    }

    public void SetValue(float newValue)
    {
        value = newValue;
    }

    public override string GetDescriptor()
    {
        return GetValue().ToString();
    }
}
