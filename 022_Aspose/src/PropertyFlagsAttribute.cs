using System;

/// 
/// Attribute, that indicates necessity of saving and restoring value.
/// 
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
internal sealed class PropertyFlagsAttribute : Attribute
{
	private bool isEnabled;

	private bool isOptional;

	/// <summary>
	/// Initializes a new instance of the <see cref="PropertyFlagsAttribute" /> class.
	/// </summary>
	public PropertyFlagsAttribute()
	{
		IsEnabled = true;
		IsOptional = true;
	}

	/// <summary>
	/// Gets or sets a value indicating whether value need to  be saved.
	/// </summary>
	public bool IsEnabled
	{
		get
		{
			return isEnabled;
		}
		set
		{
			isEnabled = value;
		}
	}

	/// <summary>
	/// Gets or sets a value indicating whether value need to be restored.
	/// </summary>
	public bool IsOptional
	{
		get
		{
			return isOptional;
		}
		set
		{
			isOptional = value;
		}
	}
}
