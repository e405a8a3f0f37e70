using System;

/// <summary>
/// A marker with no data; it may appear at most once per property or field and is inherited.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
internal sealed class MarkerAttribute5 : Attribute
{
}
