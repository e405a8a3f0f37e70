/*
 * Declares a memberless attribute that may be placed on any target.
 */
using System;

[AttributeUsage(AttributeTargets.All)]
internal sealed class MetadataTagAttribute : Attribute
{
	public MetadataTagAttribute()
	{
	}
}
