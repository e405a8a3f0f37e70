/// <summary>
/// Element whose body is written as ayfw, an ayfz call with two fixed strings, an ayfx call
/// carrying the value given at construction, then WriteContent, then ayfx() with no arguments.
/// CreateOpening and CreateClosing differ only in that value.
/// </summary>
internal class TaggedElement : ElementBase3
{
	private readonly string attributeValue;

	protected TaggedElement(ExportContext6 context, string value)
		: base(context)
	{
		attributeValue = value;
	}

	public static TaggedElement CreateOpening(ExportContext6 context)
	{
		return new TaggedElement(context, StringTable.cgza(1247090432));
	}

	public static TaggedElement CreateClosing(ExportContext6 context)
	{
		return new TaggedElement(context, StringTable.cgza(1247090403));
	}

	protected override void WriteBody(ElementWriter2 writer)
	{
		writer.ayfw();
		writer.ayfz(StringTable.cgza(1247094334), StringTable.cgza(1247090381));
		writer.ayfx(StringTable.cgza(1247090587), attributeValue);
		WriteContent(writer);
		writer.ayfx();
	}

	/// <summary>
	/// Empty by default, so the base element writes only the fixed calls; subclasses put their
	/// output between the value call and the closing ayfx().
	/// </summary>
	protected virtual void WriteContent(ElementWriter2 writer)
	{
	}
}
