/*
 * Gathers property handlers into an entry list and passes it to writers and sources. When visited
 * by an ArchiveWriter2 it attaches the entries and records a part path taken from the handlers.
 * IsEnabled reports the entry list's dirty flag.
 */
using System;
using System.IO;

internal sealed class PackageReader : EntryNode
{
	private readonly IStringItemList entries;

	private Stream stream;

	private string partPath;

	internal PackageReader()
	{
		entries = new EntityCollection2();
	}

	public bool IsEnabled()
	{
		return this.entries.IsDirty();
	}

	public Stream GetStream()
	{
		return this.stream;
	}

	public void SetStream(Stream value)
	{
		stream = value;
	}

	public IStringItemList GetEntries()
	{
		return this.entries;
	}

	internal string GetPartPath()
	{
		return this.partPath;
	}

	private void SetPartPath(string value)
	{
		partPath = value;
	}

	public void Accept(ArchiveWriter2 writer)
	{
		// Returns without attaching anything when the writer's check on this node fails.
		if (!writer.__n79e61607574be3fae39f3acf((EntryNode)this))
		{
			return;
		}
		entries.Attach(writer);
		IPropertyHandler handler = default(IPropertyHandler);
		foreach (IPropertyHandler item in (System.Collections.Generic.IEnumerable<IPropertyHandler>)entries)
		{
			handler = item;
			// Every handler with a non-empty path overwrites partPath, so the last one wins; for
			// example "/a/b.xml" is stored as "a/b.xml".
			if (handler != null && !string.IsNullOrEmpty(handler.__n6d452ad26258ccfe5a648e5a()))
			{
				SetPartPath(handler.__n6d452ad26258ccfe5a648e5a().TrimStart(new char[1]
				{
					'/'
				}));
			}
		}
	}

	public void Accept(IPropertyHandler handler)
	{
		// Null handlers are ignored rather than added to the list.
		if (handler != null)
		{
			entries.Add(handler);
		}
	}

	public void Accept(IWritableSource source)
	{
		source.AddItem((EntryNode)this);
		// The node is always added to the source, but the entries are attached only when the list
		// is not dirty.
		if (!entries.IsDirty())
		{
			entries.Attach(source);
		}
	}
}
