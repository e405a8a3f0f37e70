/*
 * Empty marker attribute, allowed on any target and carrying no data.
 */
using System;

[AttributeUsage(AttributeTargets.All)]
internal sealed class TagAttribute : Attribute
{
}
