/*
 * Wraps a DeclarationCollection of text nodes as a CSS node. GetValue joins the serialized items,
 * and WriteCss hands output to CssWriterHelper.
 */
using System;
using System.IO;
using System.Text;

internal sealed class StyleValueList : ICssNode, IEquatable<ICssNode>
{
	private readonly DeclarationCollection content;

	public StyleValueList()
	{
		content = new DeclarationCollection();
	}

	public StyleValueList(ITextNode items)
	{
		if (items == null)
		{
			throw new ArgumentNullException("items");
		}

		content = new DeclarationCollection(items);
	}

	public StyleValueList(DeclarationCollection items)
	{
		if (items == null)
		{
			throw new ArgumentNullException("items");
		}

		content = items;
	}

	public string ToCss()
	{
		// Returns a fixed StringTable entry whatever the content.
		return StringTable.Lookup(678606415);
	}

	public DeclarationCollection GetValues()
	{
		return content;
	}

	public string GetValue()
	{
		if (content.IsEmpty())
		{
			return string.Empty;
		}

		StringBuilder stringBuilder = StringBuilderPool.RentBuilder();

		foreach (ITextNode token in content)
		{
			ITextNode item = token;
			// A fresh LayoutState per item with single-quote format, so custom-string items are
			// wrapped in that quote. Items that are not ITextSerializer fail the cast with
			// InvalidCastException.
			LayoutState nameFormatter = new LayoutState();
			nameFormatter.SetCachedFormat(QuoteStyle.SingleQuote);
			stringBuilder.Append(((ITextSerializer)item).Serialize(nameFormatter));
		}

		// Items are joined with no separator; TrimEnd with an empty array strips trailing
		// whitespace, and ReturnBuilder yields the built string.
		return StringBuilderPool.ReturnBuilder(stringBuilder).TrimEnd(new char[0]);
	}

	public void WriteCss(RenderSettings reader, TextWriter output)
	{
		CssWriterHelper.Write(this, reader, output);
	}

	public bool Equals(ICssNode other)
	{
		if (ReferenceEquals(this, other))
		{
			return true;
		}

		if (other == null)
		{
			return false;
		}

		StyleValueList casted = other as StyleValueList;
		if (casted == null)
		{
			return false;
		}

		return content.Equals(casted.content);
	}
}
