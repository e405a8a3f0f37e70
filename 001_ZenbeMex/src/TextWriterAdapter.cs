/// <summary>
/// Adapts ITextBuffer calls onto an HtmlWriter, forwarding each to one or two of its ciyq, ciyr,
/// ciys or ciyt methods. Reset and Truncate both call ciyr() alike, while Contains writes the
/// expression with AttrKind.Expression and then through ciyr. IsEmpty and IsDirty return fixed true
/// and false, since the adapter keeps no state of its own.
/// </summary>
internal sealed class TextWriterAdapter : ITextBuffer
{
	private readonly HtmlWriter writer;

	internal TextWriterAdapter(HtmlWriter ctx)
	{
		writer = ctx;
	}

	void ITextBuffer.Append(string xsltFullName)
	{
		writer.ciyq(xsltFullName, default(AttrKind));
		writer.ciyr(StringTable.cgza(1247149411), StringTable.cgza(1247685661));
	}

	void ITextBuffer.Reset()
	{
		writer.ciyr();
	}

	void ITextBuffer.Insert(string loopExpr)
	{
		writer.ciyq(loopExpr);
	}

	void ITextBuffer.Truncate()
	{
		writer.ciyr();
	}

	void ITextBuffer.Remove(string conditionExpr)
	{
		writer.ciyr(conditionExpr);
	}

	void ITextBuffer.Contains(string expression)
	{
		writer.ciyq(expression, AttrKind.Expression);
		writer.ciyr(expression);
	}

	void ITextBuffer.Rename(string format)
	{
		writer.ciyt(format);
	}

	void ITextBuffer.Replace(string mergeFieldValue)
	{
		writer.ciys(mergeFieldValue);
	}

	void ITextBuffer.Append(string startExpr, string endExpr)
	{
		writer.ciyr(startExpr, endExpr);
	}

	void ITextBuffer.Append(PropertyBag2 fieldBodyInfo)
	{
		writer.ciyq(fieldBodyInfo);
	}

	bool ITextBuffer.IsEmpty()
	{
		return true;
	}

	bool ITextBuffer.IsDirty()
	{
		return false;
	}
}
