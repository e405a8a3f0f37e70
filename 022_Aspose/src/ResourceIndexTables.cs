/*
 * Three static string-to-Int32 dictionaries for class, property and member keys, each null until
 * assigned.
 */
using System;
using System.Collections.Generic;

internal sealed class ResourceIndexTables {
    internal static Dictionary<String, Int32> ClassKeys;
    internal static Dictionary<String, Int32> PropertyKeys;
    internal static Dictionary<String, Int32> MemberKeys;
}
