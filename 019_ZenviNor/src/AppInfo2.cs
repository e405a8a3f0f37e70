using System;

/// <summary>
/// Contains members that should not be visible for public.
/// </summary>
sealed class AppInfo2
{
    /// <summary>
    /// Static product information, shared process-wide.
    /// </summary>
    public static CompressionType4 Compression;
    public static string ProductName;
    public static string Version;
    public static DateTime ReleaseDate;
}
