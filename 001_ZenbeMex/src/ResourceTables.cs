/*
 * Holds eight static array fields shared across the whole process. None has an initializer, so
 * each reads as null until assigned, and the sealed class keeps no instance state.
 */
using System.Numerics;

internal sealed class ResourceTables
{
    internal static string[] LabelNames;

    internal static int[] LabelValues;

    internal static string[] FieldNames;

    internal static string[] FieldAliases;

    internal static int[] FieldValues;

    internal static string[] FormatNames;

    internal static int[] FormatValues;

    internal static int[] ExtraValues;
}
