/*
 * Writes hyperlinks through the shared SRa writer by overriding nSa hooks. The start hook calls
 * state.k, opens an element, and adds the address, the optional values and an attribute set. The
 * end hook closes that element and then calls state.l, so the two hooks must be called in pairs.
 */
using System;
using System.Security;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Markup;
using ZenbeMex.Tables;
using ZenbeMex.Bibliography;
using ZenbeMex.GlossaryDocument;
using ZenbeMex.Math;
using ZenbeMex.Properties;
using ZenbeMex.Replacing;
using ZenbeMex.Rendering;
using ZenbeMex.Reporting;
using ZenbeMex.Saving;
using ZenbeMex.Themes;
internal sealed class HyperlinkWriter : nSa
{
[mhb]
private readonly SRa writer;
private readonly DocumentBase document;
private readonly HRa state;
private readonly bool checkBookmarks;
internal HyperlinkWriter(DocumentBase document, bool checkBookmarks, SRa writer, HRa state)
{
	this.document = document;
	this.checkBookmarks = checkBookmarks;
	this.writer = writer;
	this.state = state;
}


protected override void nSa1RIk(string address, string secondValue, string thirdValue, bool flag)
{
	this.state.k();
	this.writer.SRa1RIe().i(iEb.i(-612983666));
	this.writer.SRa1RIe().p(iEb.i(-612898544), address);
	// Each optional value is written only when VO.d accepts it; otherwise its attribute is left
	// out.
	if (VO.d(secondValue))
	{
		this.writer.SRa1RIe().p(iEb.i(-612900384), secondValue);
	}
	if (VO.d(thirdValue))
	{
		this.writer.SRa1RIe().p(iEb.i(-612898199), thirdValue);
	}
	MLa attributes = new MLa();
	attributes.x(iEb.i(-612898600));
	if (flag)
	{
		attributes.b(iEb.i(-612409527), iEb.i(-612978440));
	}
	this.writer.SRa1RIg().t(attributes);
}
protected override void nSa1RIh()
{
	this.writer.SRa1RIe().j(iEb.i(-612983666));
	this.state.l();
}
protected override bool nSa1RIl(string link, bool isExternal)
{
	if (!isExternal && this.checkBookmarks && link.StartsWith(iEb.i(-612920754), StringComparison.Ordinal))
	{
		// Drops the first character, which is the prefix just matched, to get the bookmark name.
		string bookmarkName = link.Substring(1);
		BookmarkStart bookmark = EY.g(this.document, bookmarkName);
		if (bookmark == null)
		{
			return false;
		}
	}
	// Links pass when they are external, lack the prefix, or bookmark checking is off.
	return true;
}
protected override string nSa1RIm(string text)
{
	return this.writer.SRa1RIa(text);
}
}
