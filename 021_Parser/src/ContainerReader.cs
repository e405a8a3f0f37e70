/*
 * Reads named items from a container whose item list, raw item streams and release logic come from
 * a subclass. The item list is loaded lazily on the first call to GetItems, OpenItem or FindItem.
 * It is indexed by upper-cased FilePath, so lookups ignore case. OpenItem copies an item's raw
 * stream fully into memory and checks the copied length against the recorded size. A length
 * mismatch, InvalidDataException or ArgumentNullException surfaces as InvalidPasswordException.
 */
using GalnoRas.Parser.Data;
using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Parser.Exceptions;

internal abstract class ContainerReader : IDisposable, IContainerReader
{
	/// <summary>
	/// Keys are FilePath values upper-cased with ToUpperInvariant; when two items share a key, the
	/// later one in the list replaces the earlier.
	/// </summary>
	private readonly Dictionary<string, ContainerItem> _itemsByPath;

	/// <summary>
	/// Stays null until EnsureLoaded runs, and a non-null value is what marks the index as built.
	/// </summary>
	private IList<ContainerItem> _items;

	private ByteCounter _root;

	protected abstract void Release(bool disposing);

	protected abstract IList<ContainerItem> LoadItems();

	protected abstract Stream OpenItemStream(string entryName);

	protected ContainerReader(ByteCounter source)
	{
		this.SetRoot(source);
		this._items = null;
		this._itemsByPath = new Dictionary<string, ContainerItem>();
	}

	public IEnumerable<ContainerItem> GetItems()
	{
		this.EnsureLoaded();
		return this._items;
	}

	public ByteCounter GetRoot()
	{
		return this._root;
	}

	private void SetRoot(ByteCounter value)
	{
		this._root = value;
	}

	public void Dispose()
	{
		GC.SuppressFinalize(this);
		this.Release(true);
	}

	public Stream OpenItem(ContainerItem item)
	{
		this.EnsureLoaded();
		MemoryStream memoryStream = new MemoryStream();
		try
		{
			string text = item.FilePath.ToUpperInvariant();
			using (Stream stream = this.OpenItemStream(text))
			{
				DocumentUtilities.CopyStream(stream, memoryStream);
				// A recorded size of zero or less skips the length check, so only items with a
				// positive size are compared.
				bool flag2 = this._itemsByPath[text].Size > 0L && memoryStream.Length != this._itemsByPath[text].Size;
				if (flag2)
				{
					throw new InvalidPasswordException();
				}
			}
		}
		catch (InvalidDataException)
		{
			throw new InvalidPasswordException();
		}
		catch (ArgumentNullException)
		{
			throw new InvalidPasswordException();
		}
		// Rewound so the caller reads the copied bytes from the start.
		memoryStream.Position = 0L;
		return memoryStream;
	}

	public ContainerItem FindItem(string entryName)
	{
		this.EnsureLoaded();
		// Only the name looked up is normalised here; keys come from FilePath, which ContainerItem
		// already normalises.
		string key = DocumentUtilities.NormalizeSeparators(entryName.ToUpperInvariant());
		bool flag = !this._itemsByPath.ContainsKey(key);
		ContainerItem result;
		if (flag)
		{
			result = null;
		}
		else
		{
			result = this._itemsByPath[key];
		}
		return result;
	}

	private void EnsureLoaded()
	{
		bool flag = this._items != null;
		if (!flag)
		{
			// LoadItems is called only while _items is null, and the index is cleared before it is
			// refilled from the new list.
			this._items = this.LoadItems();
			this._itemsByPath.Clear();
			foreach (ContainerItem current in this._items)
			{
				string key = current.FilePath.ToUpperInvariant();
				this._itemsByPath[key] = current;
			}
		}
	}
}
