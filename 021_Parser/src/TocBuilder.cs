/// <summary>
/// Parses markup content once, in the constructor, into a list of TocItem entries and a separate
/// list of titles, walking the tags that TagParser returns. Depth comes from counting one tag name,
/// and each entry is built from name/value pairs that other tags gather.
/// </summary>
internal sealed class TocBuilder
{
	public TocBuilder(string content)
	{
		this.tocItems = new global::System.Collections.Generic.List<GalnoRas.Parser.Data.TocItem>();
		this.titles = new global::System.Collections.Generic.List<string>();
		this.Parse(content);
	}
	public global::System.Collections.Generic.IList<GalnoRas.Parser.Data.TocItem> GetTocItems()
	{
		return this.tocItems;
	}
	public global::System.Collections.Generic.IList<string> GetTitles()
	{
		return this.titles;
	}
	private static void CollectAttribute(TagParser.Tag element, global::System.Collections.Generic.Dictionary<string, string> attributes)
	{
		if (element.aom() == ResourceStrings.azv(844099141))
		{
			// Keys are upper-cased before being stored, and a later pair with the same key
			// replaces the earlier value.
			attributes[element.aom(ResourceStrings.azv(844099145)).ToUpperInvariant()] = element.aom(ResourceStrings.azv(844099186));
		}
	}
	private static void ClearAttributes(TagParser.Tag element, global::System.Collections.Generic.Dictionary<string, string> attributes)
	{
		if (element.aom() == ResourceStrings.azv(844099174) && !element.ete())
		{
			attributes.Clear();
		}
	}
	private void Parse(string content)
	{
		// Level starts at -1, so the first depth tag with ete() false sets it to 0, and each
		// further one before an ete() true tag adds one.
		int level = -1;
		bool collecting = false;
		global::System.Collections.Generic.Dictionary<string, string> attributes = new global::System.Collections.Generic.Dictionary<string, string>();
		TagParser tagParser = new TagParser(content);
		for (TagParser.Tag tag = tagParser.NextTag(); tag != null; tag = tagParser.NextTag())
		{
			if (tag.aom() == ResourceStrings.azv(844099093))
			{
				collecting = true;
			}
			if (tag.aom() == ResourceStrings.azv(844099100) && !tag.ete())
			{
				level++;
			}
			if (tag.aom() == ResourceStrings.azv(844099100) && tag.ete())
			{
				// A depth tag with ete() true also ends collecting, so no item is added until
				// collecting is turned on again.
				level--;
				collecting = false;
			}
			TocBuilder.ClearAttributes(tag, attributes);
			// Emitting resets collecting, so each tag that turns collecting on yields at most one
			// item.
			if ((tag.aom() == ResourceStrings.azv(844099174) && tag.ete()) && collecting)
			{
				this.AddItem(level, attributes);
				collecting = false;
			}
			TocBuilder.CollectAttribute(tag, attributes);
		}
	}
	private void AddItem(int level, global::System.Collections.Generic.Dictionary<string, string> attributes)
	{
		int? titleIndex = null;
		// A title is stored even when the entry key is absent, and then no TocItem refers to it.
		if (attributes.ContainsKey(ResourceStrings.azv(844099079)))
		{
			this.titles.Add(attributes[ResourceStrings.azv(844099079)]);
			titleIndex = new int?(this.titles.Count - 1);
		}
		if (attributes.ContainsKey(ResourceStrings.azv(844099145)))
		{
			GalnoRas.Parser.Data.TocItem tocItem = new GalnoRas.Parser.Data.TocItem(level, attributes[ResourceStrings.azv(844099145)], titleIndex);
			this.tocItems.Add(tocItem);
		}
	}
	private readonly global::System.Collections.Generic.List<GalnoRas.Parser.Data.TocItem> tocItems;
	private readonly global::System.Collections.Generic.List<string> titles;
}
