/*
 * Empty sealed attribute with no members, itself marked with ExcludeAttribute.
 */
using System;

[ExcludeAttribute]
internal sealed class MarkerAttribute2 : Attribute
{
}
