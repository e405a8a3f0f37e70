/*
 * A record element that holds a list of labels and one chosen label, widens its frame and
 * pre-renders that label into a property-bag block when it is built. The constructor must run
 * UpdateFrame before BuildBlock, because the block's display rectangle and the rendered scale come
 * from the adjusted frame. WriteContent emits every label, then the chosen one as a hex string,
 * the font and color text, and a marked section holding the block's index. WriteTrailer later
 * writes the block itself.
 */
using System.Collections.Generic;

internal sealed class ChartLabelElement : RecordBase
{
	private readonly int selectedIndex;

	private readonly List<string> labels;

	private PropertyBagBlock block;

	private readonly TextFont2 font;

	private readonly ArgbColor3 color = ArgbColor3.Black;

	internal ChartLabelElement(ContentPageWriter readResult, AxisLabelBlock layoutInfo)
		: base(readResult, layoutInfo)
	{
		// The value from GetCount is used as an index into labels, so it must be less than
		// labels.Count or WriteContent and RenderContent throw.
		selectedIndex = layoutInfo.GetCount();
		labels = layoutInfo.GetLabels();
		font = layoutInfo.GetFont();
		UpdateFrame();
		BuildBlock();
	}

	protected override FormFieldKind GetDataKind()
	{
		return FormFieldKind.Ch;
	}

	protected override int GetDisabledFlag()
	{
		// Sets bit 17 (131072) on top of whatever flags the base class reports.
		return 131072 | base.GetDisabledFlag();
	}

	protected override void WriteContent(OffsetTableWriter latexWriter)
	{
		latexWriter.WriteRaw(ResourceStrings2.GetString(-922784290));
		for (int i = 0; i < labels.Count; i++)
		{
			latexWriter.WriteUtf16String(labels[i]);
			latexWriter.WriteNewLine();
		}
		latexWriter.WriteRaw(ResourceStrings2.GetString(-923330056));
		latexWriter.WriteNamedHexString(ResourceStrings2.GetString(-922784351), labels[selectedIndex]);
		latexWriter.WriteNamedText(ResourceStrings2.GetString(-922784344), FormatLabel(font, color), false);
		latexWriter.WriteRaw(ResourceStrings2.GetString(-922784285));
		latexWriter.WriteOpenMarker();
		latexWriter.WriteLine(ResourceStrings2.GetString(-922785535));
		latexWriter.WriteRaw(block.FormatIndex());
		latexWriter.WriteCloseMarker();
	}

	protected override void WriteTrailer(OffsetTableWriter latexWriter)
	{
		block.Write(latexWriter);
	}

	private void UpdateFrame()
	{
		FloatRect image = GetFrameStyle();
		// Grows the frame 10 units to the right and 2 units down, each clamped to the context
		// size; for example right 100 and bottom 20 in a 105 by 21 context give right 105 and
		// bottom 21.
		float w = image.GetRight() + 10f;
		image = GetFrameStyle();
		float num = image.GetBottom() + 2f;
		if (num > context.GetHeight())
		{
			num = context.GetHeight();
		}
		if (w > context.GetWidth())
		{
			w = context.GetWidth();
		}
		image = GetFrameStyle();
		float left = image.GetLeft();
		image = GetFrameStyle();
		SetFrameStyle(FloatRect.FromLTRB(left, image.GetTop(), w, num));
	}

	private void BuildBlock()
	{
		block = new PropertyBagBlock(FeatureFlags2);
		PropertyBagBlock target = block;
		float num = 0f;
		float num2 = 0f;
		FloatRect image = GetFrameStyle();
		float width = image.GetWidth();
		image = GetFrameStyle();
		// The display rectangle starts at the origin with the frame's width and height, and it
		// must be set before RenderContent reads it back through GetDisplayMode.
		target.SetDisplayMode(new FloatRect(num, num2, width, image.GetHeight()));
		block.SetDataBuffer(RenderContent());
	}

	private System.IO.MemoryStream RenderContent()
	{
		System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
		PdfWriter writer = new PdfWriter(memoryStream);
		RecordBase.WriteFrame(writer, block.GetDisplayMode());
		RecordBase.WriteBeginBlock(writer);
		RecordBase.WriteUnit(writer, color);
		TextStyleBase format = WriteDescriptor(writer, font);
		// With a frame height of 20 and a font size of 12 this passes 7.
		RecordBase.WriteScale(writer, GetFrameStyle().GetHeight() - font.GetSize() - 1f);
		RecordBase.WriteOffset(writer, 0f, 0f);
		RecordBase.WriteLink(writer, labels[selectedIndex], format);
		RecordBase.WriteEndBlock(writer);
		return memoryStream;
	}
}
