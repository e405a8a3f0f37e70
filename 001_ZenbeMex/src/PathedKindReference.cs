/// <summary>
/// A field handler fixed to one ElementId and path. It is always valid and enabled and reports
/// version 0.0.1. BuildName puts one string table prefix before the path for Table, TableRow,
/// TableCell and TableGrid, and another prefix for every other kind.
/// </summary>
internal sealed class PathedKindReference : BaseFieldHandler
{
	private readonly ElementId kind;

	private readonly string path;

	internal PathedKindReference(ElementId kind, string path)
	{
		this.kind = kind;
		this.path = path;
	}

	private static readonly FieldVersion version = new FieldVersion(0, 0, 1);

	internal override bool IsValidFor(INameTree tree, MatchContext context)
	{
		return true;
	}

	internal override ElementId GetKind()
	{
		return kind;
	}

	internal override FieldVersion GetVersion()
	{
		return version;
	}

	internal override string BuildName()
	{
		return ((kind == ElementId.Table || kind == ElementId.TableRow || kind == ElementId.TableCell || kind == ElementId.TableGrid) ? StringTable.cgza(1247032332) : StringTable.cgza(1247612005)) + path;
	}

	internal override bool IsEnabled()
	{
		return true;
	}

	protected override string GetPath()
	{
		return path;
	}
}
