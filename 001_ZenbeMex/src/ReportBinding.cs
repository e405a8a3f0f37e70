/// <summary>
/// A plain holder for a report binding: a source name fixed at construction, plus a settable title,
/// subtitle, note, owner, item, row and column arrays, and three DrawingState references. Nothing
/// is validated, and the setters store the references they are given, so changing an array
/// afterwards changes what GetItems, GetRowItems or GetColumnItems return.
/// </summary>
internal sealed class ReportBinding : BaseEntity
{
	internal ReportBinding(string sourceName)
	{
		// Only the source name is set here; every other member stays null until its setter runs.
		this.sourceName = sourceName;
	}

	internal string GetSourceName()
	{
		return this.sourceName;
	}

	internal string GetTitle()
	{
		return this.title;
	}

	internal void SetTitle(string value)
	{
		this.title = value;
	}

	internal string GetSubtitle()
	{
		return this.subtitle;
	}

	internal void SetSubtitle(string value)
	{
		this.subtitle = value;
	}

	internal string GetNote()
	{
		return this.note;
	}

	internal void SetNote(string value)
	{
		this.note = value;
	}

	internal OwnerRef2 GetOwner()
	{
		return this.owner;
	}

	internal void SetOwner(OwnerRef2 value)
	{
		this.owner = value;
	}

	internal ListItem2[] GetItems()
	{
		return this.items;
	}

	internal void SetItems(ListItem2[] value)
	{
		this.items = value;
	}

	internal ColumnItem[] GetRowItems()
	{
		return this.rowItems;
	}

	internal void SetRowItems(ColumnItem[] value)
	{
		this.rowItems = value;
	}

	internal ColumnItem[] GetColumnItems()
	{
		return this.columnItems;
	}

	internal void SetColumnItems(ColumnItem[] value)
	{
		this.columnItems = value;
	}

	internal DrawingState GetPrimaryRef()
	{
		return this.primaryRef;
	}

	internal void SetPrimaryRef(DrawingState value)
	{
		this.primaryRef = value;
	}

	internal DrawingState GetSecondaryRef()
	{
		return this.secondaryRef;
	}

	internal void SetSecondaryRef(DrawingState value)
	{
		this.secondaryRef = value;
	}

	internal DrawingState GetTertiaryRef()
	{
		return this.tertiaryRef;
	}

	internal void SetTertiaryRef(DrawingState value)
	{
		this.tertiaryRef = value;
	}

	private DrawingState primaryRef;

	private DrawingState secondaryRef;

	private DrawingState tertiaryRef;

	private ColumnItem[] rowItems;

	private ColumnItem[] columnItems;

	private ListItem2[] items;

	private string title;

	private string subtitle;

	private string note;

	private OwnerRef2 owner;

	/// <summary>
	/// Readonly, so a binding cannot be pointed at another source after construction.
	/// </summary>
	private readonly string sourceName;
}
