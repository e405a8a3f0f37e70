/*
 * Attribute with no members of its own, so applying it only marks the target.
 */
using System;

internal sealed class MarkerAttribute : Attribute
{
}
