/*
 * Collects sRGB colours from parsed elements: r, g and b settings are stored as they arrive and
 * are appended as one colour when a srgbClr element ends. Any other element end throws, and only
 * wsPr status groups are descended into.
 */
using System;

internal sealed class StreamMetadataWriter : BaseCommandHandler
{
	private readonly HyhCollection colors;

	private int red;

	private int green;

	private int blue;

	internal StreamMetadataWriter(HyhCollection workbook) : base(ReaderMode.None)
	{
		if (workbook == null)
		{
			throw new ArgumentNullException("Library");
		}
		this.colors = workbook;
	}

	internal void Reset()
	{
		this.colors.RemoveAll();
		this.red = 0;
		this.green = 0;
		this.blue = 0;
	}

	protected override void HandleStatus(ElementGroup group)
	{
		if ("wsPr".Equals(group.ReadLeadingText()))
		{
			this.ReadChildren(group);
		}
	}

	protected override void HandleSetting(VersionedName setting)
	{
		string a = setting.GetBaseName();
		if (a == "r")
		{
			this.red = setting.GetVersion();
		}
		else if (a == "g")
		{
			this.green = setting.GetVersion();
		}
		else if (a == "b")
		{
			this.blue = setting.GetVersion();
		}
	}

	protected override void HandleEnd(NodeArgs e)
	{
		if ("srgbClr".Equals(e.GetName()))
		{
			this.colors.Append(new RgbColor(this.red, this.green, this.blue));
			// Components are reset after each colour, so a component missing from the next colour
			// defaults to 0.
			this.red = 0;
			this.green = 0;
			this.blue = 0;
			return;
		}
		throw new InvalidElementException(StringFormatter.AppendLabelText(e.GetName()));
	}
}
