/*
 * Holds one static string-to-Int32 dictionary shared by all code; as a static field it is null
 * until something assigns it.
 */
using System;
using System.Collections.Generic;

internal sealed class CommandIndexTable {
    internal static Dictionary<String, Int32> CommandKeys;
}
