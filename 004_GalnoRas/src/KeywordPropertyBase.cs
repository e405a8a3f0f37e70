/// <summary>
/// Base for style nodes whose value is a single keyword string. Both export methods hand the node
/// to CssWriter.Write with a false flag, and Export collects the output in a pooled builder. Equals
/// requires the same runtime type and compares keywords ignoring case.
/// </summary>
internal abstract class KeywordPropertyBase : StyleNode, System.IEquatable<KeywordPropertyBase>
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected string keyword;

	public abstract bool IsDefault();

	public string GetKeyword()
	{
		return keyword;
	}

	public override string Export(RenderSettings6 settings)
	{
		System.Text.StringBuilder builder = StringBuilderPool2.Rent();
		using (System.IO.StringWriter writer = new System.IO.StringWriter(builder))
		{
			bool flag = false;
			System.IO.StringWriter target = writer;
			CssWriter.Write(this, flag, target);
		}
		return StringBuilderPool2.Return(builder);
	}

	public override void ExportTo(RenderSettings6 settings, System.IO.TextWriter writer)
	{
		CssWriter.Write(this, false, writer);
	}

	public bool Equals(KeywordPropertyBase other)
	{
		if (other == null)
		{
			return false;
		}
		// Two different subclasses holding the same keyword stay unequal.
		if (GetType() != other.GetType())
		{
			return false;
		}
		return string.Equals(keyword, other.keyword, System.StringComparison.OrdinalIgnoreCase);
	}
}
