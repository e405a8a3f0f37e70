/// <summary>
/// Holds package containers keyed by the id of each container's primary entry, plus a list that
/// keeps insertion order for writing. A collection can be built from bytes or a stream through a
/// parser, or from a record sequence. In that sequence, one reader type is skipped and any other
/// record that is not a container throws. Lookups search the containers, and name search yields
/// matches lazily. WithRecord and WithoutRecord build new collections from copies and leave the
/// original unchanged.
/// </summary>
internal sealed class RecordCollection
{
	private readonly System.Collections.Generic.IDictionary<long, PackageContainer> containers;

	/// <summary>
	/// Ids in insertion order. WriteTo follows this list, so it has to stay in step with the
	/// dictionary keys.
	/// </summary>
	private readonly System.Collections.Generic.IList<long> ids;

	private RecordCollection(System.Collections.Generic.IDictionary<long, PackageContainer> containers, System.Collections.Generic.IList<long> ids)
	{
		this.containers = containers;
		this.ids = ids;
	}

	/// <summary>
	/// Wraps the array in a non-writable MemoryStream.
	/// </summary>
	public RecordCollection(byte[] data) : this(new System.IO.MemoryStream(data, false))
	{
	}

	public RecordCollection(System.IO.Stream stream) : this(new RecordParser(stream).ayre())
	{
	}

	public RecordCollection(System.Collections.Generic.IEnumerable<HelperBase> records)
	{
		this.containers = new System.Collections.Generic.Dictionary<long, PackageContainer>();
		this.ids = new System.Collections.Generic.List<long>();
		foreach (HelperBase record in records)
		{
			if (!(record is TypedNodeReader))
			{
				PackageContainer container = record as PackageContainer;
				if (container == null)
				{
					throw new ArchiveWriteException(TypeNameFormatter2.akeo(record) + StringTable2.Lookup(-2077969466));
				}
				long id = container.GetPrimary().cnnl();
				// Dictionary.Add throws on a repeated primary id, so a duplicate stops
				// construction instead of overwriting the earlier container.
				this.containers.Add(id, container);
				this.ids.Add(id);
			}
		}
	}

	public int GetCount()
	{
		return this.ids.Count;
	}

	public System.Collections.Generic.IEnumerable<PackageContainer> FindByName(string searchName)
	{
		return this.FindByName(searchName, false, false);
	}

	public System.Collections.Generic.IEnumerable<PackageContainer> FindByName(string searchName, bool ignoreCase)
	{
		return this.FindByName(searchName, ignoreCase, false);
	}

	public System.Collections.Generic.IEnumerable<PackageContainer> FindByName(string searchName, bool ignoreCase, bool partialMatch)
	{
		System.Globalization.CompareInfo compareInfo = System.Globalization.CultureInfo.InvariantCulture.CompareInfo;
		// Comparison is ordinal; ignoreCase switches it to ordinal case-insensitive.
		System.Globalization.CompareOptions options = ignoreCase ? System.Globalization.CompareOptions.OrdinalIgnoreCase : System.Globalization.CompareOptions.Ordinal;
		foreach (PackageContainer container in this.GetContainers())
		{
			// A container can have several names and is yielded once for each name that matches,
			// so the same container can appear more than once.
			foreach (string name in container.GetFirstEntry().aohl())
			{
				if (partialMatch)
				{
					// A partial match succeeds when the search text occurs anywhere in the name,
					// so "art" matches "Chart1".
					if (compareInfo.IndexOf(name, searchName, options) >= 0)
					{
						yield return container;
					}
				}
				else if (compareInfo.Compare(name, searchName, options) == 0)
				{
					yield return container;
				}
			}
		}
	}

	public ContainerEntry FindElementById(long id)
	{
		foreach (PackageContainer container in this.GetContainers())
		{
			// Containers are searched in dictionary enumeration order, which is not guaranteed to
			// follow insertion order, and the first entry found is returned.
			ContainerEntry entry = container.FindEntry(id);
			if (entry != null)
			{
				return entry;
			}
		}
		return null;
	}

	public PackageContainer GetRecordById(long id)
	{
		PackageContainer result;
		// Fast path for an id that is a primary id. Otherwise the method returns the container
		// holding an entry with that id, or null.
		if (this.containers.TryGetValue(id, out result))
		{
			return result;
		}
		foreach (PackageContainer container in this.GetContainers())
		{
			if (container.FindEntry(id) != null)
			{
				return container;
			}
		}
		return null;
	}

	public bool ContainsId(long id)
	{
		return this.FindElementById(id) != null;
	}

	public byte[] ToBytes()
	{
		System.IO.MemoryStream stream = new System.IO.MemoryStream();
		this.WriteTo(stream);
		return stream.ToArray();
	}

	public void WriteTo(System.IO.Stream stream)
	{
		BinaryObjectWriter writer = BinaryObjectWriter.czdd(stream);
		// Containers are written in insertion order taken from the id list.
		foreach (long key in this.ids)
		{
			this.containers[key].WriteTo(writer);
		}
	}

	private System.Collections.Generic.ICollection<PackageContainer> GetContainers()
	{
		return this.containers.Values;
	}

	public static RecordCollection WithRecord(RecordCollection collection, PackageContainer container)
	{
		long id = container.GetPrimary().cnnl();
		// A duplicate primary id throws ArgumentException before anything is copied. The
		// dictionary and the list are both copied, so the original collection stays unchanged.
		if (collection.containers.ContainsKey(id))
		{
			throw new System.ArgumentException(StringTable2.Lookup(-2077969903));
		}
		System.Collections.Generic.Dictionary<long, PackageContainer> dictionary = new System.Collections.Generic.Dictionary<long, PackageContainer>(collection.containers);
		System.Collections.Generic.List<long> list = new System.Collections.Generic.List<long>(collection.ids);
		dictionary[id] = container;
		list.Add(id);
		return new RecordCollection(dictionary, list);
	}

	public static RecordCollection WithoutRecord(RecordCollection collection, PackageContainer container)
	{
		long key = container.GetPrimary().cnnl();
		if (!collection.containers.ContainsKey(key))
		{
			throw new System.ArgumentException(StringTable2.Lookup(-2077969844));
		}
		System.Collections.Generic.Dictionary<long, PackageContainer> dictionary = new System.Collections.Generic.Dictionary<long, PackageContainer>(collection.containers);
		System.Collections.Generic.List<long> list = new System.Collections.Generic.List<long>(collection.ids);
		dictionary.Remove(key);
		// List.Remove drops only the first occurrence, which matches the single dictionary key.
		list.Remove(key);
		return new RecordCollection(dictionary, list);
	}
}
