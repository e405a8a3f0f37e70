/// <summary>
/// Converts FontLabel elements only. On write, the title becomes an attribute, and the brush and
/// font become child elements, each under a name from the resource table. On read, each of the
/// three values is set only when the reader finds it, so missing values leave the label unchanged;
/// the brush is read as a size into a FloatPoint. CreateTarget supplies the fresh FontLabel that
/// ReadExtras fills.
/// </summary>
internal sealed class EntityConverter5 : ElementWriterBase
{
	protected override string GetElementName()
	{
		return ResourceStrings2.GetString(-922771620);
	}

	public override bool CanHandle(NodeBase5 node)
	{
		return node is FontLabel;
	}

	protected override void WriteAttributes(ShapeElement element, StreamRenderContext context)
	{
		context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-922771665), ((FontLabel)element).GetTitle());
	}

	protected override void WriteChildren(ShapeElement element, StreamRenderContext context)
	{
		FontLabel label = (FontLabel)element;
		context.GetLayerRenderer().WriteElement(ResourceStrings2.GetString(-922771663), label.GetBrush());
		context.GetLayerRenderer().WriteElement(ResourceStrings2.GetString(-923558732), label.GetFont());
	}

	protected override void ReadExtras(ShapeElement element, ScopedValueReader reader)
	{
		FontLabel label = element as FontLabel;
		string title;
		if (reader.TryGetString(ResourceStrings2.GetString(-922771665), out title))
		{
			label.SetTitle(title);
		}
		FloatPoint brush;
		if (reader.TryGetSize(ResourceStrings2.GetString(-922771663), out brush))
		{
			label.SetBrush(brush);
		}
		TextFont2 font;
		if (reader.TryGetTextStyle(ResourceStrings2.GetString(-923558732), out font))
		{
			label.SetFont(font);
		}
	}

	protected override ShapeElement CreateTarget()
	{
		return new FontLabel();
	}
}
