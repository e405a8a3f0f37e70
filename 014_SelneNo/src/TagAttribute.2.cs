/*
 * Declares an empty marker attribute that carries no data of its own.
 */
using System;

[MarkerAttribute3]
internal sealed class TagAttribute : Attribute
{
}
