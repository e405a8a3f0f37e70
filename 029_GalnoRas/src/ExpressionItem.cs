/*
 * ExpressionItem is a NamedItem node that carries a required TextDocumentSource. Its text form is
 * that source's content.
 */
using System;

internal sealed class ExpressionItem : NamedItem
{
	private readonly TextDocumentSource expression;

	public ExpressionItem(StringSlice span, LayoutNode2 parent, bool flag, TextDocumentSource source)
		: base(span, parent, StringTable.Lookup(678471281), flag)
	{
		// The source must not be null, because ToString reads it without checking.
		if (source == null)
		{
			throw new ArgumentNullException(StringTable.Lookup(678621767));
		}
		expression = source;
	}

	public TextDocumentSource GetExpression()
	{
		return expression;
	}

	public override string ToString()
	{
		return expression.GetContent();
	}
}
