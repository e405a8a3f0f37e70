/*
 * Cloneable predicate over any object value.
 */
using System;

internal interface IMatcher : ICloneable
{
    bool Matches(object value);
}
