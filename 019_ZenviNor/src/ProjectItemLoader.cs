/*
 * Keeps a named collection of FileEntry items and a root SymbolTable of keyed links, and turns
 * those links into items. LoadAll reads the link elements of entries with one particular extension
 * into the table of the item each one describes, or into the root table. Resolve combines a stored
 * target with the owner's path, and creation registers an entry and reserves a key for it. Paths
 * use '/' as the separator.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

internal abstract class ProjectItemLoader
{
	private readonly SymbolTable root = new SymbolTable(ResourceStrings2.GetString(-923309299));

	private readonly NamedItemCollection items = new NamedItemCollection();

	protected ProjectItemLoader()
	{
	}

	internal void LoadAll()
	{
		FileEntry entry = default(FileEntry);
		string ownerPath = default(string);
		foreach (FileEntry item in (IEnumerable)items)
		{
			entry = item;
			if (!(entry.GetExtension() == ResourceStrings2.GetString(-923402012)))
			{
				continue;
			}
			string path = entry.GetPath().Replace(ResourceStrings2.GetString(-922807938), string.Empty).Replace(ResourceStrings2.GetString(-922807999), string.Empty);
			ownerPath = path;
			// Any derived path other than the root string must name an item already in the
			// collection, or Get throws InvalidOperationException.
			if (!(ownerPath == ResourceStrings2.GetString(-923309299)))
			{
				ReadRelationships(entry, Get(ownerPath).GetArchive());
			}
			else
			{
				ReadRelationships(entry, root);
			}
		}
	}

	private static void ReadRelationships(FileEntry entry, SymbolTable table)
	{
		XmlElementReader4 reader = new XmlElementReader4(entry.GetStream());
		while (reader.MoveToElementNamed(ResourceStrings2.GetString(-923390491)))
		{
			if (!(reader.GetLocalName() == ResourceStrings2.GetString(-923390530)))
			{
				reader.SkipElement();
				continue;
			}
			string attributeName;
			string firstValue = null;
			string secondValue = null;
			string thirdValue = null;
			bool flag = false;
			// Four attribute names are recognized and all others are ignored. A missing attribute
			// leaves its value null, and a repeated one keeps its last value. The flag is true
			// only for one exact value.
			while (reader.MoveToNonNamespaceAttribute())
			{
				attributeName = reader.GetLocalName();
				if (!(attributeName == ResourceStrings2.GetString(-923390562)))
				{
					if (attributeName == ResourceStrings2.GetString(-923390619))
					{
						secondValue = reader.GetValue();
					}
					else if (attributeName == ResourceStrings2.GetString(-923390581))
					{
						thirdValue = reader.GetValue();
					}
					else if (attributeName == ResourceStrings2.GetString(-923390614))
					{
						flag = reader.GetValue() == ResourceStrings2.GetString(-923390599);
					}
				}
				else
				{
					firstValue = reader.GetValue();
				}
			}
			// An entry is inserted for every matching element, even when some of its values stayed
			// null.
			table.Insert(firstValue, secondValue, thirdValue, flag);
		}
	}

	public NamedItemCollection Items()
	{
		ProjectItemLoader self = this;
		NamedItemCollection value = self.items;
		return value;
	}

	public SymbolTable Root()
	{
		ProjectItemLoader self = this;
		SymbolTable value = self.root;
		return value;
	}

	public FileEntry Find(string name)
	{
		ProjectItemLoader self = this;
		NamedItemCollection collection = self.items;
		string key = name;
		FileEntry found = collection[key];
		return found;
	}

	public FileEntry Get(string name)
	{
		FileEntry found = Find(name);
		if (found == null)
		{
			throw new InvalidOperationException(string.Format(ResourceStrings2.GetString(-922807979), name));
		}
		return found;
	}

	/// <summary>
	/// A null owner selects the root table and root path. An unknown key returns null, but a known
	/// key whose combined target is not in the collection throws from Get.
	/// </summary>
	public FileEntry Resolve(FileEntry owner, string key)
	{
		SymbolTable table;
		string basePath;
		if (owner == null)
		{
			table = root;
			basePath = ResourceStrings2.GetString(-923309299);
		}
		else
		{
			table = owner.GetArchive();
			basePath = owner.GetPath();
		}
		ResourceDescriptor descriptor = table.FindByKey(key);
		if (descriptor != null)
		{
			return Get(CombinePath(basePath, descriptor.ThirdText()));
		}
		return null;
	}

	public FileEntry ResolveRequired(FileEntry owner, string key)
	{
		FileEntry found = Resolve(owner, key);
		if (found == null)
		{
			throw new InvalidOperationException(string.Format(ResourceStrings2.GetString(-922808009), key));
		}
		return found;
	}

	public FileEntry CreateItem(FileEntry owner, string path, string contentType, string key)
	{
		string source;
		FileEntry created = CreateItemWithSource(owner, path, contentType, key, out source);
		return created;
	}

	/// <summary>
	/// The path is made relative to the owner's path before the entry is added. The key is then
	/// reserved in the owner's table or the root table, and source receives what Reserve returns.
	/// </summary>
	public FileEntry CreateItemWithSource(FileEntry owner, string path, string contentType, string key, out string source)
	{
		if (owner != null)
		{
			path = CombinePath(owner.GetPath(), path);
		}
		FileEntry created = new FileEntry(path, contentType);
		items.AddItem(created);
		SymbolTable table;
		SymbolTable selected = ((owner != null) ? owner.GetArchive() : root);
		table = selected;
		source = table.Reserve(key, created.GetPath(), false);
		return created;
	}

	[Portable(true)]
	public virtual void LoadFromStream(Stream stream)
	{
	}

	/// <summary>
	/// Returns path unchanged unless it starts with the root string. Otherwise it keeps what
	/// follows the last '/' in the prefix shared with basePath, or starts from index 1 when none is
	/// found. It prefixes one parent-step string for each '/' left in basePath after that point.
	/// </summary>
	public static string MakeRelativePath(string basePath, string path)
	{
		if (!path.StartsWith(ResourceStrings2.GetString(-923309299)))
		{
			return path;
		}
		int lastSlash = 0;
		int length = Math.Min(basePath.Length, path.Length);
		for (int index = 0; index < length; index++)
		{
			if (basePath[index] == '/')
			{
				lastSlash = index;
			}
			if (basePath[index] != path[index])
			{
				break;
			}
		}
		int start = lastSlash + 1;
		StringBuilder builder = new StringBuilder();
		for (int index = start; index < basePath.Length; index++)
		{
			if (basePath[index] == '/')
			{
				builder.Append(ResourceStrings2.GetString(-922808040));
			}
		}
		builder.Append(path, start, path.Length - start);
		return builder.ToString();
	}

	/// <summary>
	/// Absolute targets are returned as they are, and one special name gives an empty string.
	/// Otherwise the result starts at basePath's folder. Each parent-step string appends the text
	/// before it, climbs one folder and skips three characters, and the rest of the text is
	/// appended last.
	/// </summary>
	public static string CombinePath(string basePath, string relativePath)
	{
		if (relativePath.StartsWith(ResourceStrings2.GetString(-923309299)))
		{
			return relativePath;
		}
		if (BinaryUtil.MatchesName(relativePath, ResourceStrings2.GetString(-923427561)))
		{
			return string.Empty;
		}
		string result = GetParentPath(basePath);
		int position = 0;
		while (true)
		{
			int found = relativePath.IndexOf(ResourceStrings2.GetString(-922808040), position);
			if (found < position)
			{
				break;
			}
			if (found > position)
			{
				result += relativePath.Substring(position, found - position);
			}
			result = GetParentPath(result);
			position = found + 3;
		}
		result += relativePath.Substring(position, relativePath.Length - position);
		return result;
	}

	/// <summary>
	/// Cuts after the last '/' that is not the final character: x/y/z gives x/y/, x/y/ gives x/,
	/// and a path with no such slash gives an empty string.
	/// </summary>
	private static string GetParentPath(string path)
	{
		if (!BinaryUtil.IsNonEmpty(path))
		{
			return path;
		}
		if (path == ResourceStrings2.GetString(-923309299))
		{
			return path;
		}
		int last = path.Length - 1;
		for (int index = last; index >= 0; index--)
		{
			if (path[index] == '/' && index < last)
			{
				return path.Substring(0, index + 1);
			}
		}
		return string.Empty;
	}
}
