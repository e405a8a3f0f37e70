/*
 * Memberless marker attribute for fields, parameters and properties, with Inherited set to false.
 */
using System;

namespace ZenbeMex;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property, Inherited = false)]
internal sealed class MarkerAttribute9 : Attribute
{
}
