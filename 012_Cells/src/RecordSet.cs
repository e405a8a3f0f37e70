/*
 * Field-only record of four strings and two non-generic ArrayLists, both null until assigned.
 */
using System;
using System.Collections;

internal sealed class RecordSet
{
    internal string Key;

    internal string Name;

    internal string Type;

    internal string Description;

    internal ArrayList Items;

    internal ArrayList Children;
}
