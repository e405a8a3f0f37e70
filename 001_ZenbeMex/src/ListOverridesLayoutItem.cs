/*
 * Represents a list-overrides layout item that holds a source and a format. WithName copies the
 * item only when renaming yields a different format. XJa1RIc builds a text from fixed strings, the
 * source's text when VO.d accepts it, and a value read from the format.
 */
using System.Text;

internal sealed class ListOverridesLayoutItem : XJa
{
	private readonly fLa source;

	private readonly gJa format;

	internal ListOverridesLayoutItem(fLa source, gJa format)
		:base(xLa.ListOverrides)
	{
		this.source = source;
		this.format = format;
	}

	internal fLa GetSource()
	{
		return source;
	}

	internal gJa GetFormat()
	{
		return format;
	}

	internal ListOverridesLayoutItem WithName(string name)
	{
		gJa obj = GetFormat().r(name);
		// A reference comparison: when r returns the same format instance, the item itself is
		// returned unchanged.
		if (GetFormat() != obj)
		{
			return new ListOverridesLayoutItem(GetSource(), obj);
		}
		return this;
	}

	internal override string XJa1RIc()
	{
		StringBuilder stringBuilder = new StringBuilder(iEb.i(-612476847));
		string text = GetSource().d();
		// When VO.d rejects the text, the space and the text are both left out.
		if (VO.d(text))
		{
			stringBuilder.Append(' ');
			stringBuilder.Append(text);
		}
		stringBuilder.Append(iEb.i(-612476522));
		stringBuilder.Append(GetFormat().q().u());
		stringBuilder.Append(iEb.i(-612475849));
		return stringBuilder.ToString();
	}
}
