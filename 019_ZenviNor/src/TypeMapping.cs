/*
 * Pairs a name with a source type and a target type.
 */
using System;

internal struct TypeMapping
{
    internal string Name;
    internal System.Type SourceType;
    internal System.Type TargetType;
    internal TypeMapping(string a, System.Type b, System.Type c)
    {
        Name = a;
        SourceType = b;
        TargetType = c;
    }
}
