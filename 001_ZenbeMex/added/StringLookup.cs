using System.Collections.Generic;

internal static partial class StringLookup
{
    /// <summary>
    /// The key/value pairs that the Populate methods write.
    /// </summary>
    private static readonly Dictionary<string, string> entries = new Dictionary<string, string>();
}
