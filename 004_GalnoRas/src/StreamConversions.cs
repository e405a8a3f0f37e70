/*
 * Identity helpers. Every method except AsStream returns its argument unchanged. AsStream casts an
 * object to Stream, passes null through, and throws InvalidCastException for any other type.
 */
using System;
using System.IO;

[Metadata("Manual porting by design.")] internal static class StreamConversions
{
    public static DateTime NormalizeDate(DateTime value)
    {
        return value;
    }
    public static Stream NormalizeStream(Stream stream)
    {
        return stream;
    }
    public static Stream AsStream(object value)
    {
        return (Stream)value;
    }
    public static Stream NormalizeStreamPosition(Stream stream)
    {
        return stream;
    }
}
