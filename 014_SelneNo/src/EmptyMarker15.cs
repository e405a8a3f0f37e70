/*
 * Declares an empty sealed class with only a default constructor and no state.
 */
using System;

internal sealed class EmptyMarker15 : Object
{
    public EmptyMarker15()
        : base()
    {
    }
}
