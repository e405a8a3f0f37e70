/*
 * Nine value kinds with implicit values, from Boolean at 0 through Version at 8.
 */
using System;

internal enum ValueKind2
{
    Boolean,
    DateOnly,
    DateTime,
    DateTimeOffset,
    TimeOnly,
    TimeSpan,
    Base64String,
    Guid,
    Version
}
