/*
 * Holds the JSON settings of a bubble sheet block, using snake_case property names and enums
 * written as strings through Newtonsoft.Json. The constructor sets starting values for the name,
 * column count, margin and position. SetDefaultValues fills in whatever is still missing after
 * loading.
 */
using System.Collections.Generic;
using System.Linq;
using Aspose.OMR.Generation;
using Aspose.OMR.Generation.Config;
using Aspose.OMR.Generation.Config.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

internal sealed class BubbleSheetConfig : BaseConfig
{
	private string name;

	private int columnsCount;

	[JsonProperty("vertical_margin")]
	public int VerticalMargin;

	[JsonConverter(typeof(StringEnumConverter))]
	[JsonProperty("bubble_size")]
	public BubbleSize BubbleSize;

	private BubbleType bubbleType;

	private int x;

	private int y;

	private List<string> values;

	private string[][] extraColumns;

	/// <summary>
	/// Starts as Content unless the JSON supplies element_type.
	/// </summary>
	private ConfigType type = ConfigType.Content;

	[JsonProperty("name")]
	public override string Name
	{
		get
		{
			return name;
		}
		set
		{
			name = value;
		}
	}

	[JsonProperty("columns_count")]
	public int ColumnsCount
	{
		get
		{
			return columnsCount;
		}
		set
		{
			columnsCount = value;
		}
	}

	[JsonConverter(typeof(StringEnumConverter))]
	[JsonProperty("bubble_type")]
	public BubbleType BubbleType
	{
		get
		{
			return bubbleType;
		}
		set
		{
			bubbleType = value;
		}
	}

	[JsonProperty("x")]
	public int X
	{
		get
		{
			return x;
		}
		set
		{
			x = value;
		}
	}

	[JsonProperty("y")]
	public int Y
	{
		get
		{
			return y;
		}
		set
		{
			y = value;
		}
	}

	[JsonProperty("values")]
	public List<string> Values
	{
		get
		{
			return values;
		}
		set
		{
			values = value;
		}
	}

	[JsonProperty("extra_column")]
	public string[][] ExtraColumns
	{
		get
		{
			return extraColumns;
		}
		set
		{
			extraColumns = value;
		}
	}

	[JsonConverter(typeof(StringEnumConverter))]
	[JsonProperty("element_type")]
	public override ConfigType Type
	{
		get
		{
			return type;
		}
		set
		{
			type = value;
		}
	}

	public BubbleSheetConfig()
	{
		Name = string.Empty;
		ColumnsCount = 5;
		VerticalMargin = 0;
		// Both coordinates stay -1 unless the JSON sets x or y.
		X = -1;
		Y = -1;
	}

	/// <summary>
	/// Run this after deserialization; it replaces only null collections, so lists that were read
	/// from JSON are kept, even when they are empty.
	/// </summary>
	internal override void SetDefaultValues(DefaultSetter setter)
	{
		// The setter decides whether the loaded bubble size stands or is replaced by its default.
		BubbleSize = setter.BubbleSizeOrDefault(BubbleSize);
		if (ExtraColumns == null)
		{
			ExtraColumns = new string[0][];
		}
		if (Values == null)
		{
			// Default answer values are the ten digits 0 through 9, rendered by the setter's
			// writing system, so a null list becomes ten entries.
			Values = (from i in Enumerable.Range(0, 10)
				select setter.GetWritingSystem().GetDigit(i, false)).ToList();
		}
	}
}
