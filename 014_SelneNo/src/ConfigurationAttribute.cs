/*
 * An attribute, allowed at most once on a class, struct or interface, that carries an owner format
 * kind and three optional settings. Each setting is stored as a nullable value, so code in the
 * assembly can tell an unset setting from one set to its default. The public getters return
 * default(T) when a setting is unset.
 */
using System;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface, AllowMultiple = false)]
internal sealed class ConfigurationAttribute : MetadataAttribute2
{
	private FormatKind owner;

	/// <summary>
	/// These nullable fields are internal so that code can check HasValue; the public getters
	/// cannot show the difference.
	/// </summary>
	internal dap? placementValue;

	internal kdm? modeValue;

	internal bqm? behaviorValue;

	public FormatKind Owner
	{
		get
		{
			return this.owner;
		}
		set
		{
			owner = value;
		}
	}

	public dap Placement
	{
		get
		{
			return this.placementValue.GetValueOrDefault();
		}
		set
		{
			this.placementValue = new dap?(value);
		}
	}

	public bqm Behavior
	{
		get
		{
			return this.behaviorValue.GetValueOrDefault();
		}
		set
		{
			this.behaviorValue = new bqm?(value);
		}
	}

	public kdm Mode
	{
		get
		{
			return this.modeValue.GetValueOrDefault();
		}
		set
		{
			this.modeValue = new kdm?(value);
		}
	}

	public ConfigurationAttribute()
	{
	}

	public ConfigurationAttribute(FormatKind owner)
	{
		this.Owner = owner;
	}

	public ConfigurationAttribute(string name)
		: base(name)
	{
	}
}
