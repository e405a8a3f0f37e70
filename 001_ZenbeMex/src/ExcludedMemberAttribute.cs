using System;

/// <exclude/>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
internal sealed class ExcludedMemberAttribute : BaseMarkerAttribute
{
    /// <exclude/>
	public ExcludedMemberAttribute()
	{
	}
}
