/// <summary>
/// Wraps a MarkupWriter in a chainable builder: each method appends string-table text around a
/// value and returns the builder. Finish appends closing text and returns the writer itself.
/// BeginGroup calls BeginLine before writing its opening text.
/// </summary>
internal sealed class SvgWriterBuilder
{
	private MarkupWriter writer;

	public SvgWriterBuilder(MarkupWriter markupWriter)
	{
		writer = markupWriter;
	}

	public SvgWriterBuilder Write(string text)
	{
		writer.Append(text);
		return this;
	}

	public SvgWriterBuilder Write(string format, object[] args)
	{
		writer.Append(format, args);
		return this;
	}

	public SvgWriterBuilder BeginGroup()
	{
		writer.BeginLine(true);
		Write(StringTable.GetString(1523534719));
		return this;
	}

	public MarkupWriter Finish()
	{
		Write(StringTable.GetString(1522944746));
		return writer;
	}

	public SvgWriterBuilder WriteFill(ArgbColor color, bool withOpacity)
	{
		writer.Append(StringTable.GetString(1523534701)).Append(color).Append(StringTable.GetString(1522883709));
		// Opacity is written only when requested and the colour is not fully opaque, as alpha/255.
		// For example, alpha 128 gives about 0.502.
		if (withOpacity && color.GetAlpha() != 255)
		{
			writer.Append(StringTable.GetString(1523534673)).Append(color.GetAlpha() / 255f).Append(StringTable.GetString(1522883709));
		}
		return this;
	}

	public SvgWriterBuilder WriteStroke(ArgbColor color)
	{
		writer.Append(StringTable.GetString(1523534669)).Append(color).Append(StringTable.GetString(1522883709));
		return this;
	}

	public SvgWriterBuilder WriteStroke(string value)
	{
		writer.Append(StringTable.GetString(1523534669)).Append(StringTable.GetString(1522926715)).Append(StringTable.GetString(1522883709));
		return this;
	}

	public SvgWriterBuilder WriteStrokeWidth(float width)
	{
		writer.Append(StringTable.GetString(1523534643)).Append(width).Append(StringTable.GetString(1522883709));
		return this;
	}

	public SvgWriterBuilder WriteId(string id)
	{
		// Every attribute method ends with the same closing text, so attribute calls can be
		// chained in any order after BeginGroup.
		writer.Append(StringTable.GetString(1523536407)).Append(id).Append(StringTable.GetString(1522883709));
		return this;
	}

	public SvgWriterBuilder WriteClassName(string className)
	{
		writer.Append(StringTable.GetString(1523534626)).Append(className).Append(StringTable.GetString(1522883709));
		return this;
	}

	public SvgWriterBuilder WriteStyleName(string styleName)
	{
		writer.Append(StringTable.GetString(1523534620)).Append(styleName).Append(StringTable.GetString(1522883709));
		return this;
	}
}
