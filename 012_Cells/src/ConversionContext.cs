/*
 * Holds lookup state next to the workbook and worksheet objects it is given. It keeps lists of
 * ShapeAnchor entries searched by name or key, a table of ExistingShape entries, and the
 * relationship table links, which maps ids to FileEntry values. Lookups are linear scans or
 * Hashtable reads. The list lookups can remove what they find, so a later search does not return
 * it again.
 */
using System.Collections;

internal sealed class ConversionContext
{
	internal string[] parts;

	internal int index;

	internal string path;

	internal string label;

	[Tracked]
	internal Worksheet3 context;

	internal Hashtable links;

	internal string title;

	internal string tooltip;

	internal string location;

	internal string description;

	internal string reference;

	internal Hashtable bookmarks;

	internal ArrayList items;

	internal ArrayList extras;

	internal Hashtable anchors = new Hashtable();

	[Tracked]
	internal ParserContext2 workbook;

	internal ArrayList nameEntries = new ArrayList();

	internal ArrayList cellEntries = new ArrayList();

	internal Hashtable cache = new Hashtable();

	internal Hashtable entriesByKey = new Hashtable();

	internal ConversionContext(ParserContext2 workbook, Worksheet3 context)
	{
		this.workbook = workbook;
		this.context = context;
	}

	/// <summary>
	/// Returns the first entry whose Name equals name or alternateName, or null. A name made of a
	/// NUL character, 's' and text that NumericText.IsValidNumber accepts also sets the anchor
	/// shape's Id, e.g. "\0s12" sets Id "12".
	/// </summary>
	internal ShapeAnchor FindNameEntry(string name, string alternateName, bool remove)
	{
		for (int i = 0; i < nameEntries.Count; i++)
		{
			ShapeAnchor anchor = (ShapeAnchor)nameEntries[i];
			if ((name != null && anchor.Name == name) || (alternateName != null && anchor.Name == alternateName))
			{
				if (!string.IsNullOrEmpty(name) && anchor.Shape != null && name[0] == '\0' && name[1] == 's')
				{
					string text = name.Substring(2);
					if (NumericText.IsValidNumber(text))
					{
						anchor.Shape.Id = text;
					}
				}
				if (remove)
				{
					// Removal stops the list from handing out the same anchor twice.
					nameEntries.RemoveAt(i);
				}
				return anchor;
			}
		}
		return null;
	}

	internal ShapeAnchor FindCellEntry(string key, string alternateKey, bool remove)
	{
		for (int i = 0; i < cellEntries.Count; i++)
		{
			ShapeAnchor anchor = (ShapeAnchor)cellEntries[i];
			string text = anchor.Key;
			if ((key != null && text == key) || (alternateKey != null && text == alternateKey))
			{
				if (remove)
				{
					cellEntries.RemoveAt(i);
				}
				return anchor;
			}
		}
		return null;
	}

	/// <summary>
	/// Tries key, then name, as entriesByKey keys. Unless name starts with NUL, it then scans the
	/// values for a matching Name. A null argument skips its step, which also keeps null out of the
	/// Hashtable indexer.
	/// </summary>
	internal ExistingShape FindEntry(string name, string key)
	{
		ExistingShape shape = null;
		if (key != null)
		{
			shape = (ExistingShape)entriesByKey[key];
		}
		if (shape == null && name != null)
		{
			shape = (ExistingShape)entriesByKey[name];
			if (shape == null && !string.IsNullOrEmpty(name) && name[0] != 0)
			{
				foreach (ExistingShape value in entriesByKey.Values)
				{
					if (value.Name == name)
					{
						shape = value;
						break;
					}
				}
			}
		}
		return shape;
	}

	/// <summary>
	/// Returns the target of the first link whose Directory is the core-properties or thumbnail
	/// relationship type; Hashtable order decides which one when both exist. Absolute targets are
	/// returned unchanged. Others lose their first three characters and are placed under
	/// /docProps/, e.g. "../core.xml" gives "/docProps/core.xml".
	/// </summary>
	internal string GetLinkTarget()
	{
		if (links == null || links.Count == 0)
		{
			return null;
		}
		IEnumerator enumerator = links.Values.GetEnumerator();
		while (enumerator.MoveNext())
		{
			FileEntry entry = (FileEntry)enumerator.Current;
			string directory = entry.Directory;
			if (directory == "http://schemas.openxmlformats.org/officeDocument/2006/relationships/metadata/core-properties" || directory == "http://schemas.openxmlformats.org/officeDocument/2006/relationships/thumbnail")
			{
				string text = entry.FullPath;
				// A matching entry with an empty target ends the search with null instead of
				// trying other links.
				if (text == null || text == string.Empty)
				{
					return null;
				}
				if (text[0] == '/')
				{
					return text;
				}
				return "/docProps/" + text.Substring(3);
			}
		}
		return null;
	}

	internal string GetTarget(string id)
	{
		if (id != null && links != null && links.ContainsKey(id))
		{
			return ((FileEntry)links[id]).FullPath;
		}
		return null;
	}

	internal FileEntry GetLinkEntry(string id)
	{
		if (id != null && links.ContainsKey(id))
		{
			return (FileEntry)links[id];
		}
		return null;
	}
}
