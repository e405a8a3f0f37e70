/*
 * Maps the ResultSink values RasterText and RemoveText to and from resource strings. Any other
 * value, or text that matches neither string, throws ArgumentException.
 */
using System;

internal sealed class ZroStringConverter : EnumConverterBase<ResultSink>
{
    public override string Encode(ResultSink value)
    {
        if (value == ResultSink.RemoveText)
        {
            return ResourceStrings2.GetString(-923520357);
        }
        if (value == ResultSink.RasterText)
        {
            return ResourceStrings2.GetString(-923520375);
        }
        throw new ArgumentException(ResourceStrings2.GetString(-923334613));
    }

    public override bool TryParse(string text, out ResultSink value)
    {
        // Input is lowercased with the current culture before exact comparison, so the resource
        // strings match only if they are lowercase. Null text throws NullReferenceException.
        string lower = text.ToLower();
        if (lower == ResourceStrings2.GetString(-923520375))
        {
            value = ResultSink.RasterText;
            return true;
        }
        if (lower == ResourceStrings2.GetString(-923520357))
        {
            value = ResultSink.RemoveText;
            return true;
        }
        throw new ArgumentException(ResourceStrings2.GetString(-923431729));
    }
}
