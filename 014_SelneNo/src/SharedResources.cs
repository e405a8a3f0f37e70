/*
 * Static fields shared across the program: a default EngineHandle, two labels decoded at type
 * initialization, and a timestamp.
 */
using System;

/// <summary>
/// Holds shared static values.
/// </summary>
internal sealed class SharedResources
{
    public static EngineHandle defaultResource;

    public static string primaryLabel = StringDecoder.DecodeString(312607308);

    public static string secondaryLabel = StringDecoder.DecodeString(312607342);

    public static DateTime lastModified; 
}
