/// <summary>
/// Writes a PDF structure element dictionary: /Type /StructElem, the structure type as /S, the
/// parent's reference as /P, /Alt only when the alternate text has text, then subclass entries from
/// WriteBody and the kids. SetParent must be called before writing, because /P reads the parent's
/// Reference.
/// </summary>
internal class PdfStructureElement : ContentHandler
{
	private readonly string _structureType;
	private readonly string _alternateText;
	[Index]
	private ContentHandler _parent;

	public PdfStructureElement(FormFieldContext context, string structureType, string alternateText) : base(context)
	{
		_structureType = structureType;
		_alternateText = alternateText;
	}

	protected override void WriteContent(PdfWriter writer)
	{
		writer.BeginDictionary();
		writer.WriteEntry("/Type", "/StructElem");
		writer.WriteEntry("/S", _structureType);
		writer.WriteEntry("/P", _parent.Reference);
		if (TextUtilities.HasText(_alternateText))
		{
			writer.WriteTextEntry("/Alt", _alternateText);
		}
		WriteBody(writer);
		WriteKids(writer);
		writer.EndDictionary();
	}

	[MarkerAttribute2(true)]
	protected virtual void WriteBody(PdfWriter writer)
	{
	}

	public ContentHandler GetParent()
	{
		return _parent;
	}

	public void SetParent(ContentHandler parent)
	{
		_parent = parent;
	}

	public string GetStructureType()
	{
		return _structureType;
	}

	public string GetAlternateText()
	{
		return _alternateText;
	}
}
