/*
 * Holds one static string-to-Int32 dictionary, null until assigned and shared by all code.
 */
using System;
using System.Collections.Generic;

internal sealed class NameLookupCache {
    internal static Dictionary<String, Int32> NameToIndex;
}
