/*
 * Writes a combo-box form field for a page. The constructor copies the items, the selected index
 * and the font, widens the field rectangle, and then renders an appearance stream that shows the
 * selected item. WriteContent emits the item list, the selected value, an appearance string and a
 * block that refers to the appearance object; WriteBody writes that object's own content.
 * AdjustRectangle must run before CreateAppearance, because the appearance bounds are taken from
 * the adjusted rectangle.
 */
using System.Drawing;
using System.IO;
using Aspose.Rendering;

internal sealed class LegendBlockWriter : FormFieldWriterBase
{
	private readonly int selectedIndex;

	private readonly System.Collections.Generic.List<string> items;

	private ImageNodeElement appearance;

	private readonly TextFont font;

	private readonly ArgbColor textColor = ArgbColor.ColorFF000000;

	internal LegendBlockWriter(Page2 page, GarmenixComboBox comboBox) : base(page, comboBox)
	{
		// The selected index must point into items, because both CreateAppearanceStream and
		// WriteContent index items with it; an out-of-range value makes construction throw.
		selectedIndex = comboBox.GetSelectedIndex();
		items = comboBox.GetItems();
		font = comboBox.GetFont();
		AdjustRectangle();
		CreateAppearance();
	}

	protected override FieldKind GetBlockKind()
	{
		return FieldKind.Ch;
	}

	protected override int GetFlags()
	{
		return 131072 | base.GetFlags();
	}

	protected override void WriteContent(IndexTableWriter writer)
	{
		writer.Write(StringTable.GetString(1522541564));
		for (int i = 0; i < items.Count; i++)
		{
			writer.WriteUnicodeString(items[i]);
			writer.WriteNewLine();
		}
		writer.Write(StringTable.GetString(1522929931));
		writer.WriteNameValue(StringTable.GetString(1522541539), items[selectedIndex]);
		writer.WriteStringValue(StringTable.GetString(1522541546), GetAppearanceString(font, textColor), false);
		writer.Write(StringTable.GetString(1522541345));
		writer.WriteBeginBlock();
		writer.WriteLine(StringTable.GetString(1522540857));
		writer.Write(appearance.GetObjectReference());
		writer.WriteEndBlock();
	}

	protected override void WriteBody(IndexTableWriter writer)
	{
		appearance.WriteContent(writer);
	}

	private void AdjustRectangle()
	{
		// The rectangle grows by 10 to the right and by 2 downward, but never past the page edges.
		// A right edge of 590 on a page 595 wide becomes 595, not 600.
		float right = GetRectangle().Right + 10f;
		float bottom = GetRectangle().Bottom + 2f;
		float maxBottom = Page.GetHeight();
		float maxRight = Page.GetWidth();
		if (bottom > maxBottom)
		{
			bottom = maxBottom;
		}
		if (right > maxRight)
		{
			right = maxRight;
		}
		float left = GetRectangle().Left;
		float top = GetRectangle().Top;
		SetRectangle(RectangleF.FromLTRB(left, top, right, bottom));
	}

	private void CreateAppearance()
	{
		appearance = new ImageNodeElement(Context);
		appearance.SetBounds(new RectangleF(0f, 0f, GetRectangle().Width, GetRectangle().Height));
		appearance.SetDataStream(CreateAppearanceStream());
	}

	private MemoryStream CreateAppearanceStream()
	{
		MemoryStream stream = new MemoryStream();
		PostScriptWriter writer = new PostScriptWriter(stream);
		FormFieldWriterBase.WriteBoundingBox(writer, appearance.GetBounds());
		FormFieldWriterBase.BeginText(writer);
		FormFieldWriterBase.SetTextColor(writer, textColor);
		FontFaceBase fontFace = FormFieldWriterBase.SetFont(writer, font);
		// The vertical text position is the field height minus the font size minus 1, so a field
		// 20 high with a 12-point font gives 7.
		FormFieldWriterBase.SetTextPosition(writer, GetRectangle().Height - font.GetFontSize() - 1f);
		FormFieldWriterBase.MoveText(writer, 0f, 0f);
		FormFieldWriterBase.ShowText(writer, items[selectedIndex], fontFace);
		FormFieldWriterBase.EndText(writer);
		return stream;
	}
}
