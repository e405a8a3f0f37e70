/*
 * Holds four independent values: a text, a nullable number, a timestamp and a label. Each has a
 * plain get and set method pair with no checks or side effects. A timestamp that was never set
 * reads as default(DateTime).
 */
using System;

internal sealed class MetadataHolder2
{
    private string text;
    private int? number;
    private DateTime timestamp;
    private string label;

    internal string GetText()
    {
        return text;
    }

    internal void SetText(string value)
    {
        text = value;
    }

    internal int? GetNumber()
    {
        return number;
    }

    internal void SetNumber(int? value)
    {
        number = value;
    }

    internal DateTime GetTimestamp()
    {
        return timestamp;
    }

    internal void SetTimestamp(DateTime value)
    {
        timestamp = value;
    }

    internal string GetLabel()
    {
        return label;
    }

    internal void SetLabel(string value)
    {
        label = value;
    }
}
