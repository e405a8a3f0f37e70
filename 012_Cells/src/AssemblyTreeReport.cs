/*
 * Parses an element tree from a stream once, flattens each element's plain attributes and lone
 * text value into entry lists keyed by element path, and writes a nested markup description of the
 * tree's shape. GetRootNode parses lazily and sets the name prefix. CollectNode fills entries and
 * entryIndexes in one depth-first pass that GetChildren and GetOrder share. BuildReport runs that
 * pass before WriteNode walks the tree again, because WriteNode reads entries to decide which
 * nodes list attribute items. Both passes build paths from a separator, the prefix and each
 * element name, so they must build them the same way.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

internal sealed class AssemblyTreeReport : INameLookup
{
	private Stream stream;

	private ElementNode5 rootNode;

	/// <summary>
	/// Set before parsing is attempted, so parsing is tried at most once and later calls return the
	/// cached rootNode, which stays null when there was no stream.
	/// </summary>
	private bool rootLoaded;

	/// <summary>
	/// Shared by GetChildren and GetOrder, so the collection pass runs once whichever of them is
	/// called first.
	/// </summary>
	private bool entriesCollected;

	/// <summary>
	/// Next number for entryIndexes; paths are numbered from 0 in the order CollectNode first
	/// registers them.
	/// </summary>
	private int nextIndex;

	/// <summary>
	/// Deepest level passed to InitEntry, counting the root as level 0.
	/// </summary>
	private int maxLevel;

	/// <summary>
	/// Maps the root's attribute value to the prefix used for element names; a value with no
	/// mapping is used as the prefix itself.
	/// </summary>
	private Hashtable prefixes;

	/// <summary>
	/// Path to an ArrayList of CategoryEntry; every element that yields the same path shares one
	/// list, so repeated elements merge their values.
	/// </summary>
	private Hashtable entries = new Hashtable();

	private Hashtable entryIndexes = new Hashtable();

	private string prefix = string.Empty;

	/// <summary>
	/// A random string for the process, used as the Key of entries that hold an element's text, or
	/// null for an empty element, in place of an attribute name.
	/// </summary>
	internal static readonly string SessionId;

	static AssemblyTreeReport()
	{
		AssemblyTreeReport.SessionId = Guid.NewGuid().ToString();
	}

	internal AssemblyTreeReport(Stream source, Hashtable prefixMap)
	{
		this.stream = source;
		this.prefixes = prefixMap;
	}

	internal bool HasRoot()
	{
		return this.GetRootNode() != null;
	}

	internal ElementNode5 GetRootNode()
	{
		if (!this.rootLoaded)
		{
			this.rootLoaded = true;
			if (this.stream == null)
			{
				return null;
			}
			ArchiveBuilder builder = NodeLookup.ParseStreamDefault(this.stream);
			this.rootNode = builder.GetHeader();
			// An absent or empty attribute leaves prefix empty; otherwise the mapped or raw value
			// is followed by the same appended string in both branches.
			string text = this.rootNode.GetAttribute(StringPool.Lookup(-187696177));
			if (!string.IsNullOrEmpty(text))
			{
				string text2 = (string)this.prefixes[text];
				this.prefix = ((text2 != null) ? (text2 + StringPool.Lookup(-187745934)) : (text + StringPool.Lookup(-187745934)));
			}
		}
		return this.rootNode;
	}

	public string GetRootName()
	{
		return this.GetRootNode().Name;
	}

	public string GetFullName()
	{
		return this.prefix + this.GetRootNode().Name;
	}

	public bool IsSupported()
	{
		return false;
	}

	public string BuildReport(string name)
	{
		// Entries are collected first because WriteNode checks them to decide whether a node has
		// attribute items to write.
		if (HasRoot())
		{
			GetChildren();
		}
		StringBuilder stringBuilder = new StringBuilder();
		MarkupWriter writer = new MarkupWriter(stringBuilder);
		writer.SetIndent(true);
		writer.WriteStartElement(StringPool.Lookup(-187972669));
		writer.WriteAttribute(StringPool.Lookup(-187811387), name);
		writer.WriteStartElement(StringPool.Lookup(-188019971));
		writer.WriteAttribute(StringPool.Lookup(-187837685), StringPool.Lookup(-187837669));
		// Writes, with an empty value, the same attribute name that GetRootNode reads from the
		// root.
		writer.WriteAttribute(StringPool.Lookup(-187696177), string.Empty);
		if (HasRoot())
		{
			// Starts at level 0 with an empty path, the same arguments CollectNode received, so
			// the two passes produce matching paths.
			WriteNode(GetRootNode(), writer, 0, string.Empty);
		}
		writer.WriteEndElement();
		writer.WriteEndElement();
		writer.Close();
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Returns the path-to-entries table, running the collection pass over the whole tree on first
	/// use.
	/// </summary>
	internal Hashtable GetChildren()
	{
		if (!entriesCollected)
		{
			entriesCollected = true;
			CollectNode(GetRootNode(), string.Empty, 0);
		}
		return entries;
	}

	internal Hashtable GetOrder()
	{
		if (!entriesCollected)
		{
			entriesCollected = true;
			CollectNode(GetRootNode(), string.Empty, 0);
		}
		return entryIndexes;
	}

	private void WriteNode(ElementNode5 node, MarkupWriter writer, int level, string path)
	{
		// This path includes the prefix that CollectNode adds to each name, so it matches the
		// keys in entries.
		path = path + StringPool.Lookup(-187744852) + prefix + node.Name;
		writer.WriteStartElement(StringPool.Lookup(-188019424));
		if (level > 0)
		{
			writer.WriteAttribute(StringPool.Lookup(-187942061), StringPool.Lookup(-187721598));
			// Only following siblings are scanned, which is enough because the parent calls
			// WriteNode only for the first child of each name, so any same-named sibling after it
			// means the element repeats.
			bool flag = false;
			for (Node2 sibling = node.GetNextSibling(); sibling != null; sibling = sibling.GetNextSibling())
			{
				if (sibling.Kind == NodeKind2.Element && node.Name.Equals(sibling.Name))
				{
					flag = true;
					break;
				}
			}
			if (flag)
			{
				writer.WriteAttribute(StringPool.Lookup(-187942029), StringPool.Lookup(-187942077));
			}
		}
		writer.WriteAttribute(StringPool.Lookup(-188019591), StringPool.Lookup(-187809282));
		bool flag2 = false;
		for (Node2 child = node.GetFirstChild(); child != null; child = child.GetNextSibling())
		{
			if (child.Kind == NodeKind2.Element)
			{
				flag2 = true;
				break;
			}
		}
		bool flag3 = false;
		// flag3 is set only by attribute entries; text entries (IsText) do not count.
		ArrayList arrayList = (ArrayList)entries[path];
		if (arrayList != null)
		{
			foreach (CategoryEntry item in arrayList)
			{
				if (!item.IsText)
				{
					flag3 = true;
					break;
				}
			}
		}
		// A node with neither element children nor attribute items is marked as a leaf.
		if (!(flag2 || flag3))
		{
			writer.WriteAttribute(StringPool.Lookup(-187747941), StringPool.Lookup(-187942776));
		}
		writer.WriteAttribute(StringPool.Lookup(-187747854), node.Name);
		if (level > 0)
		{
			writer.WriteAttribute(StringPool.Lookup(-187846221), StringPool.Lookup(-188019513));
		}
		if (flag3 || flag2)
		{
			writer.WriteStartElement(StringPool.Lookup(-188019406));
			if (flag2)
			{
				writer.WriteStartElement(StringPool.Lookup(-188019448));
				writer.WriteAttribute(StringPool.Lookup(-187942061), StringPool.Lookup(-187721598));
				// Records names already written so each child name appears once, for example
				// <b/><b/> yields one b, matching the single merged path CollectNode built for
				// them.
				Hashtable hashtable = new Hashtable();
				for (Node2 child = node.GetFirstChild(); child != null; child = child.GetNextSibling())
				{
					if (child.Kind == NodeKind2.Element && hashtable[child.Name] == null)
					{
						WriteNode((ElementNode5)child, writer, level + 1, path);
						hashtable.Add(child.Name, child.Name);
					}
				}
				writer.WriteEndElement();
			}
			if (flag3)
			{
				// When the node's only child is a text record, the attribute items are wrapped in
				// two extra elements, closed again by the flag4 check below.
				bool flag4 = node.GetChildNodes().GetCount() == 1 && node.GetFirstChild() is LabelledRecord;
				if (flag4)
				{
					writer.WriteStartElement(StringPool.Lookup(-188245076));
					writer.WriteStartElement(StringPool.Lookup(-188245116));
					writer.WriteAttribute(StringPool.Lookup(-188019661), StringPool.Lookup(-187942776));
				}
				foreach (CategoryEntry entry in (ArrayList)entries[path])
				{
					if (!entry.IsText)
					{
						writer.WriteStartElement(StringPool.Lookup(-188245104));
						writer.WriteAttribute(StringPool.Lookup(-187747854), entry.Key);
						writer.WriteAttribute(StringPool.Lookup(-187846221), StringPool.Lookup(-188019513));
						writer.WriteAttribute(StringPool.Lookup(-187747941), StringPool.Lookup(-187942776));
						writer.WriteEndElement();
					}
				}
				if (flag4)
				{
					writer.WriteEndElement();
					writer.WriteEndElement();
				}
			}
			writer.WriteEndElement();
		}
		writer.WriteEndElement();
	}

	/// <summary>
	/// Builds the entries for one element, then recurses into its element children with level + 1.
	/// For a new path, entries gather in arrayList and are stored at the end; for a known path, new
	/// items go straight into the stored list. Example with no prefix and separator S: &lt;a
	/// x="1"&gt;&lt;b&gt;t&lt;/b&gt;&lt;b&gt;u&lt;/b&gt;&lt;/a&gt; gives Sa with [x: 1] at index 0
	/// and SaSb with [SessionId: t, u] at index 1, the second b adding u to the first entry.
	/// </summary>
	private void CollectNode(ElementNode5 node, string root, int level)
	{
		ArrayList arrayList = new ArrayList();
		string text = root + StringPool.Lookup(-187744852) + prefix + node.Name;
		AttributeList attributes = node.GetAttributes();
		// flag records whether the element has any content, meaning a child node or an attribute
		// without ':'.
		int childCount = node.GetChildNodes().GetCount();
		bool flag = false;
		if (childCount > 0)
		{
			flag = true;
			if (childCount == 1)
			{
				Node2 firstChild = node.GetFirstChild();
				if (firstChild is LabelledRecord)
				{
					string text2 = ((LabelledRecord)firstChild).Value;
					// First sighting of this path: the entry goes into the local list, which is
					// stored after the attribute loop.
					if (!entries.Contains(text))
					{
						CategoryEntry entry = new CategoryEntry();
						InitEntry(SessionId, text2, level, text, entry, true);
						arrayList.Add(entry);
					}
					else
					{
						bool flag2 = false;
						ArrayList arrayList2 = (ArrayList)entries[text];
						for (int index = 0; index < arrayList2.Count; index++)
						{
							CategoryEntry entry = (CategoryEntry)arrayList2[index];
							if (entry.Key == SessionId)
							{
								entry.Values.Add(text2);
								flag2 = true;
								break;
							}
						}
						// A repeated path that has no text entry yet gets one only for a
						// non-empty, single-line value, while the first sighting above accepts any
						// value.
						if (!flag2 && text2.Length > 0 && text2.IndexOf('\n') == -1)
						{
							CategoryEntry entry = new CategoryEntry();
							InitEntry(SessionId, text2, level, text, entry, true);
							arrayList2.Add(entry);
						}
					}
				}
			}
		}
		if (attributes.Count > 0)
		{
			for (int i = 0; i < attributes.Count; i++)
			{
				ArchiveEntry2 attribute = attributes[i];
				// Attribute names containing ':' are skipped and do not count as content.
				if (attribute.GetName().IndexOf(':') >= 0)
				{
					continue;
				}
				flag = true;
				if (!entries.Contains(text))
				{
					CategoryEntry entry = new CategoryEntry();
					InitEntry(attribute.GetName(), attribute.Value, level, text, entry, false);
					arrayList.Add(entry);
				}
				else
				{
					bool flag3 = false;
					ArrayList arrayList3 = (ArrayList)entries[text];
					for (int index = 0; index < arrayList3.Count; index++)
					{
						CategoryEntry entry = (CategoryEntry)arrayList3[index];
						if (entry.Key == attribute.GetName())
						{
							entry.Values.Add(attribute.Value);
							flag3 = true;
							break;
						}
					}
					if (!flag3)
					{
						string value = attribute.Value;
						if (value.Length > 0 && value.IndexOf('\n') == -1)
						{
							CategoryEntry entry = new CategoryEntry();
							InitEntry(attribute.GetName(), value, level, text, entry, false);
							arrayList3.Add(entry);
						}
					}
				}
			}
		}
		// arrayList only gains items for a path not yet in entries, so this Add never meets an
		// existing key.
		if (arrayList.Count > 0)
		{
			entries.Add(text, arrayList);
			entryIndexes.Add(text, nextIndex);
			nextIndex++;
		}
		else if (!flag)
		{
			// An element with no child nodes and no plain attributes is still registered, and its
			// emptiness is stored as a null value under SessionId; each repeat appends another
			// null.
			if (!entries.Contains(text))
			{
				entries.Add(text, arrayList);
				entryIndexes.Add(text, nextIndex);
				nextIndex++;
			}
			bool flag4 = false;
			ArrayList arrayList4 = (ArrayList)entries[text];
			for (int index = 0; index < arrayList4.Count; index++)
			{
				CategoryEntry entry = (CategoryEntry)arrayList4[index];
				if (entry.Key == SessionId)
				{
					entry.Values.Add(null);
					flag4 = true;
					break;
				}
			}
			if (!flag4)
			{
				CategoryEntry emptyEntry = new CategoryEntry();
				InitEntry(SessionId, null, level, text, emptyEntry, true);
				arrayList4.Add(emptyEntry);
			}
		}
		// Elements without child nodes stop here; otherwise only element children are visited,
		// since a lone text child was handled above.
		if (childCount <= 0)
		{
			return;
		}
		for (Node2 child = node.GetFirstChild(); child != null; child = child.GetNextSibling())
		{
			if (child is ElementNode5)
			{
				ElementNode5 element = (ElementNode5)child;
				CollectNode(element, text, level + 1);
			}
		}
	}

	/// <summary>
	/// Stores the first value and derives ParentPath as everything before the last '/'; path must
	/// contain '/', because LastIndexOf returns -1 otherwise and Substring(0, -1) throws.
	/// </summary>
	private void InitEntry(string key, object value, int level, string path, CategoryEntry entry, bool isText)
	{
		entry.IsText = isText;
		entry.Key = key;
		entry.Values.Add(value);
		entry.Level = level;
		entry.Path = path;
		int num = path.LastIndexOf('/');
		entry.ParentPath = path.Substring(0, num);
		if (level > maxLevel)
		{
			maxLevel = level;
		}
	}
}
