/*
 * An empty attribute class that is itself marked with MarkerAttribute3.
 */
using System;

[MarkerAttribute3]
internal sealed class MarkerAttribute3 : Attribute
{
    public MarkerAttribute3()
    {
    }
}
