/*
 * Writes a PDF structure element whose body holds a Layout attribute dictionary with the layout's
 * flipped bounding box, or nothing at all when the layout is empty.
 */
using System.Diagnostics.CodeAnalysis;



internal sealed class PdfFormXObjectWriter : PdfStructureElement
{
	private readonly PageLayout3 layout;

	public PdfFormXObjectWriter(FormFieldContext context, string categoryLabel, string categoryValue, PageLayout3 category)
		: base(context, categoryLabel, categoryValue)
	{
		layout = category;
	}

	protected override void WriteBody(PdfWriter writer)
	{
        if (!layout.IsEmpty())
        {
            writer.Write("/A ");
            writer.BeginDictionary();
            writer.WriteEntry("/O", "/Layout");
            writer.Write("/BBox", layout.GetFlippedBounds());
            writer.EndDictionary();
        }
	}
}
