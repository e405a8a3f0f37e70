/*
 * Two static string-to-Int32 dictionaries, one for container keys and one for struct keys, each
 * null until assigned.
 */
using System;
using System.Collections.Generic;

internal sealed class ObjectIndexTables {
    internal static Dictionary<String, Int32> ContainerKeys;
    internal static Dictionary<String, Int32> StructKeys;
}
