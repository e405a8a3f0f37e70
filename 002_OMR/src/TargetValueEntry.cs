/*
 * A bubble group entry carrying target and value strings for Newtonsoft.Json; Type is written
 * first and defaults to a looked-up string, with Target and Value at orders 14 and 15.
 */
using Newtonsoft.Json;

internal sealed class TargetValueEntry : BubbleGroup
{
	private string target;

	private string entryValue;

	private string type = StringResolver.Lookup(-1098470898);

	// Constructor
	internal TargetValueEntry()
	{
	}

	[JsonProperty("Target", Order = 14)]
	internal string Target
	{
		get
		{
			return this.target;
		}
		set
		{
			this.target = value;
		}
	}

	[JsonProperty("Value", Order = 15)]
	internal string Value
	{
		get
		{
			return this.entryValue;
		}
		set
		{
			this.entryValue = value;
		}
	}

	[JsonProperty("Type", Order = 1)]
	internal override string Type
	{
		get
		{
			return this.type;
		}
		set
		{
			this.type = value;
		}
	}
}
