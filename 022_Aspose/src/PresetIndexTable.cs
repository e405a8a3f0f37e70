/*
 * One static string-to-Int32 dictionary of preset keys, null until assigned.
 */
using System;
using System.Collections.Generic;

internal sealed class PresetIndexTable {
    internal static Dictionary<String, Int32> PresetKeys;
}
