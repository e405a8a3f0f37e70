/*
 * Read-only header with a long offset and size, a string type and an extended-size flag.
 */
using System;

internal interface IBoxHeader
{
    long Offset { get; }

    long LongSize { get; }

    string Type { get; }

    bool HasExtendedSize { get; }

}
