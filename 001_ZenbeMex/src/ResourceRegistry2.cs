/*
 * Collects items from the export context's source styles into five lists keyed by name, for text,
 * shape, style, binary and frame items, and writes them as one object. Each Create method gets an
 * item from GetOrAdd and stores it under its ModuleName, replacing any entry with the same name.
 * The Register methods add an item only when its name is absent. WriteAll emits a named group for
 * each non-empty list, and HasItems reports whether any list holds an item.
 */
using System.Drawing;

// Resource cache for the document.
internal sealed class ResourceRegistry2
{
	public ResourceRegistry2(ExportContext6 context)
	{
		this.context = context;
	}

	public GlyphMapper2 CreateTextItem(FontRun run)
	{
		return CreateNamedTextItem(run, null);
	}

	public GlyphMapper2 CreateNamedTextItem(FontRun run, string name)
	{
		var item = context.GetSourceStyles().GetOrAdd(run, name);

		// Indexer assignment overwrites an existing entry with the same name.
		textItems[item.ModuleName()] = (IDescribable)item;
		return item;
	}

	public CroppedImageItem CreateRectangleItem(AnchorResult anchor, RectangleF bounds, NodeVisitor6 visitor)
	{
		var item = context.GetSourceStyles().GetOrAdd(anchor, bounds, visitor);
		// A null result from GetOrAdd is returned without being stored.
		if (item != null) { shapeItems[item.ModuleName()] = (IDescribable)item; }
		return item;
	}

	public void RegisterItem(IDescribable item)
	{
		// Unlike the Create methods, this keeps the first item registered under a name.
		if (shapeItems.ContainsKey(item.ModuleName()))
			return;
		shapeItems.Add(item.ModuleName(), item);
	}

	public FrameItem CreateFrameItem(FrameSource source)
	{
		var item = context.GetSourceStyles().GetOrAdd(source);
		if (item != null) { frameItems[item.ModuleName()] = (IDescribable)item; }
		return item;
	}

	public PointItem CreatePointItem(float x, float y)
	{
		var item = context.GetSourceStyles().GetOrAdd(x, y);
		// Point items and rectangle style items share styleItems, so equal names from the two
		// kinds replace each other.
		styleItems[item.ModuleName()] = (IDescribable)item;
		return item;
	}

	public TableStyleWriter CreateStyleItem(RectangleObject rectangle)
	{
		var item = context.GetSourceStyles().GetOrAdd(rectangle);
		styleItems[item.ModuleName()] = (IDescribable)item;
		return item;
	}

	public ModuleEmitter CreateBinaryItem(byte[] data, CropMargins margins)
	{
		var item = context.GetSourceStyles().GetOrAdd(data, margins);

		binaryItems[item.ModuleName()] = (IDescribable)item;
		return item;
	}

	internal void RegisterBinaryItem(BinaryItem item)
	{
		if (binaryItems.ContainsKey(item.ModuleName()))
			return;
		binaryItems.Add(item.ModuleName(), (IDescribable)item);
	}

	public void WriteAll(ElementWriter2 writer)
	{
		// If every list is empty, this writes an empty object. HasItems lets a caller check
		// beforehand.
		writer.WriteStartObject();
		WriteGroup(writer, StringTable.GetString(1247093870), textItems);
		WriteGroup(writer, StringTable.GetString(1247092707), shapeItems);
		WriteGroup(writer, StringTable.GetString(1247092700), styleItems);
		WriteGroup(writer, StringTable.GetString(1247092426), binaryItems);
		WriteGroup(writer, StringTable.GetString(1247091740), frameItems);
		writer.WriteEndObject();
	}

	private static void WriteGroup(ElementWriter2 writer, string name, SortedStringList<IDescribable> items)
	{
		// Empty lists are omitted entirely, including their property name.
		if (items.Count == 0)
			return;
		writer.WritePropertyName(name);
		writer.WriteStartObject();

		foreach (var item in items.Values)
		{
			// Each item becomes a property named by its ModuleName, with its Describe result as
			// the value, in the order of the list's Values.
			writer.WriteValue(item.ModuleName(), item.Describe());
		}
		writer.WriteEndObject();
	}

	public bool HasItems()
	{
		return textItems.Count > 0 || shapeItems.Count > 0 || styleItems.Count > 0 || binaryItems.Count > 0 || frameItems.Count > 0;
	}

	private readonly ExportContext6 context;
	private readonly SortedStringList<IDescribable> textItems = new SortedStringList<IDescribable>();
	private readonly SortedStringList<IDescribable> shapeItems = new SortedStringList<IDescribable>();
	private readonly SortedStringList<IDescribable> styleItems = new SortedStringList<IDescribable>();
	private readonly SortedStringList<IDescribable> binaryItems = new SortedStringList<IDescribable>();
	private readonly SortedStringList<IDescribable> frameItems = new SortedStringList<IDescribable>();
}
