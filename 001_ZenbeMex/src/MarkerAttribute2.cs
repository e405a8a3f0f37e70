/*
 * Abstract attribute base with no members, whose protected constructor lets only subclasses create
 * instances.
 */
using System;

internal abstract class MarkerAttribute2 : Attribute
{
    protected MarkerAttribute2()
    {
    }
}
