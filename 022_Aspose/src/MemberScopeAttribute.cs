/*
 * Attribute with no members, allowed only on constructors, properties and methods.
 */
using System;

[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Method)]
internal sealed class MemberScopeAttribute : Attribute
{
}
