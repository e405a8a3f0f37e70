/// <summary>
/// Rebinds a named bookmark to a field's result. Execute does nothing without a valid name and a
/// source. Otherwise it removes any bookmark of that name found for the field and rebuilds the
/// result. When the source has no node range, FieldReplacer rebuilds it from the reader's
/// expression; when it has one, the range's nodes are moved to the field end. Finally it places a
/// new bookmark start at the separator and a bookmark end at the field end.
/// </summary>
internal sealed class BookmarkFieldUpdater : FieldCommandBase
{
	private readonly string bookmarkName;
	private readonly IReaderPair source;

	/// <summary>
	/// A null expression gives a null source, so Execute returns early and leaves the field
	/// unchanged.
	/// </summary>
	internal BookmarkFieldUpdater(ZenbeMex.Fields.Field field, string name, string expression) : this(field, name, expression == null ? null : new ShapeWrapper(new NamedFieldEvaluator(expression)))
	{
	}

	internal BookmarkFieldUpdater(ZenbeMex.Fields.Field field, string name, IReaderPair source) : base(field)
	{
		bookmarkName = name;
		this.source = source;
	}

	internal override void Execute()
	{
		if (!StringHelper.IsValid(bookmarkName) || source == null)
		{
			return;
		}
		ZenbeMex.Bookmark existing;
		existing = FieldTypes.FindFieldBookmark(GetField(), bookmarkName);
		if (existing != null)
		{
			existing.Remove();
		}
		NodeRange range;
		range = source.GetWriter();
		if (range == null)
		{
			string expression = source.GetReader().Expression();
			FieldReplacer replacer = new FieldReplacer(GetField(), expression, false);
			replacer.Update();
		}
		else
		{
			GetField().fevl();
			GetField().fevf(true);
			NodeRelocator.dgio(range, GetField().End, new FileBackedImageReader(range), null, MoveOptions.All);
		}
		GetField().Separator.fgzb(new ZenbeMex.BookmarkStart(GetDocument(), bookmarkName));
		GetField().End.fgzc(new ZenbeMex.BookmarkEnd(GetDocument(), bookmarkName));
		return;
	}
}
