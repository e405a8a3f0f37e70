/*
 * Attribute class with no members, itself marked with MarkerAttribute2.
 */
using System;

[MarkerAttribute2]
internal sealed class MarkerAttribute2 : Attribute
{
    public MarkerAttribute2()
    {
    }
}
