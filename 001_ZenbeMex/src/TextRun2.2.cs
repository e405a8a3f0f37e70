/*
 * A text run that can be built from a string, a list of items or a copy of other anchor data.
 * Clone returns a new TextRun2 through the private copy constructor, and the tag name comes from
 * the string table.
 */
using System.Runtime.CompilerServices;

using ZenbeMex.XAttr;

internal sealed class TextRun2 : AnchorData
{
	internal TextRun2(string text) : base(text)
	{
	}

	internal TextRun2(System.Collections.Generic.List<TextItem> items) : base(items)
	{
	}

	private TextRun2(AnchorData source) : base(source)
	{
	}

	internal override AnchorData Clone()
	{
		return new TextRun2(this);
	}

	[SpecialName]
	[DisplayName]
	protected override string TagName()
	{
		return StringTable2.Lookup(-2076739220);
	}
}
