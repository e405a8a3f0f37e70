/// <summary>
/// Base for validation passes. ProcessNext runs Execute and returns false once AddError has set the
/// result's dqeq flag. The report helpers skip clip commands and special kinds. When the writer
/// accepts a node's format or a geometry kind, they set the matching result flag and store the
/// index; otherwise, only while reportErrors is true, they record a formatted error naming the
/// style, colour or highlight.
/// </summary>
internal abstract class ValidatorBase : IEnabled
{
	protected readonly LayoutContext4 context;

	protected readonly bool reportErrors;

	private readonly IDocumentWriter writer;

	protected abstract void Execute();

	protected readonly LayoutResult2 result = new LayoutResult2();

	protected ValidatorBase(LayoutContext4 context, bool reportErrors, IDocumentWriter writer)
	{
		this.context = context;
		this.reportErrors = reportErrors;
		this.writer = writer;
	}

	bool IEnabled.ProcessNext()
	{
		Execute();
		return !result.dqeq();
	}

	protected void Report(BuiltinStyleCode code)
	{
		if (!reportErrors)
		{
			return;
		}
		AddError(string.Format(StringTable2.Lookup(-2076961510), EnumLabels.GetBuiltinStyleName(code)));
	}

	protected void ReportNode(IBoundsProvider2 node, int index)
	{
		if (DrawCommandDispatcher.IsClipCommand(node.ahak()))
		{
			return;
		}
		if (writer.ConfigureFormat(node.ahak(), node.ahao()))
		{
			result.dqes(true);
			result.dqeq(index);
			return;
		}
		if (reportErrors)
		{
			AddError(string.Format(StringTable2.Lookup(-2076961458), EnumLabels.GetColorName(node.ahak())));
		}
	}

	protected void ReportItem(GeometryKind kind, int index)
	{
		if (DrawCommandDispatcher.IsSpecialKind(kind))
		{
			return;
		}
		if (writer.ConfigureOptions(kind))
		{
			result.dqet(true);
			result.dqeq(index);
			return;
		}
		if (reportErrors)
		{
			AddError(string.Format(StringTable2.Lookup(-2076960967), EnumLabels.GetHighlightName(kind)));
		}
	}

	private void AddError(string message)
	{
		result.dqeq(true);
		result.dqeq(message);
	}
}
