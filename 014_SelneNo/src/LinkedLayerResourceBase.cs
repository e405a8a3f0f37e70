/// <summary>
/// Holds a PSD layer resource's links twice: as an array that drives size and output order, and as
/// a dictionary by unique id that drives lookups and duplicate checks. AddLink, ReplaceLink and
/// RemoveLink each update both. New links must match the source type, which comes from the first
/// constructor item or, while still default, from SetSourceType.
/// </summary>
[Configuration((FormatKind)1)]
[Label]
internal abstract class LinkedLayerResourceBase : ImageHeaderBase
{
	[Serialized]
	private System.Collections.Generic.Dictionary<System.Guid, LinkedLayerData> linksById;

	[Serialized]
	private SelneNo.FileFormats.Psd.Layers.LayerResources.LinkDataSourceType sourceType;

	[Serialized]
	private LinkedLayerData[] links;

	[DefaultConstructor]
	private protected LinkedLayerResourceBase()
	{
	}

	internal LinkedLayerResourceBase(LinkedLayerData[] items)
	{
		if (items == null)
		{
			items = new LinkedLayerData[0];
		}
		System.Collections.Generic.Dictionary<System.Guid, LinkedLayerData> dictionary = new System.Collections.Generic.Dictionary<System.Guid, LinkedLayerData>();
		linksById = dictionary;
		links = items;
		// An empty list leaves the source type at its default, which lets SetSourceType assign one
		// later.
		sourceType = (items.Length != 0) ? items[0].GetLinkType() : default(SelneNo.FileFormats.Psd.Layers.LayerResources.LinkDataSourceType);
		foreach (LinkedLayerData link in items)
		{
			// When ids repeat, the dictionary keeps the last such item while the array keeps all
			// of them.
			dictionary[link.GetUniqueId()] = link;
		}
	}

	public bool IsEmpty()
	{
		return links.Length == 0;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int GetSignature()
	{
		return 943868237;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int GetFlags()
	{
		// Each link counts its data length plus 8, so links of length 100 and 20 give 108 + 28 =
		// 136; the sum is built in a long and then cast to int.
		long total = 0L;
		LinkedLayerData[] array = links;
		foreach (LinkedLayerData link in array)
		{
			long size = link.GetDataLength() + 8;
			total += size;
		}
		return (int)total;
	}

	public int GetLinkCount()
	{
		return GetLinks().Length;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int GetReserved()
	{
		return 4;
	}

	internal SelneNo.FileFormats.Psd.Layers.LayerResources.LinkDataSourceType GetSourceType()
	{
		return sourceType;
	}

	internal void SetSourceType(SelneNo.FileFormats.Psd.Layers.LayerResources.LinkDataSourceType value)
	{
		// The first non-default assignment sticks; setting the same value again does nothing, and
		// a different value throws PsdFormatException2.
		if (sourceType == default(SelneNo.FileFormats.Psd.Layers.LayerResources.LinkDataSourceType))
		{
			sourceType = value;
		}
		else if (sourceType != value)
		{
			throw new PsdFormatException2(StringTable.GetString(1522734897));
		}
	}

	internal LinkedLayerData[] GetLinks()
	{
		return links;
	}

	public LinkedLayerData this[System.Guid id]
	{
		get
		{
			// An unknown id gives null, while the int indexer below throws for an index outside
			// the array.
			if (linksById.TryGetValue(id, out var value))
			{
				return value;
			}
			return null;
		}
	}

	internal LinkedLayerData this[int index]
	{
		get
		{
			return links[index];
		}
	}

	public override void ReadFields(SelneNo.StreamContainer stream, int version)
	{
		// Versions above 1 pass true as the header flag; GetVersionFor returns the signature
		// unless a subclass overrides it.
		WriteHeaderWithFlag(stream, GetVersionFor(version), version > 1);
		LinkedLayerData[] array = links;
		foreach (LinkedLayerData link in array)
		{
			link.Write(stream);
		}
		Alignment.PadToAlignment(stream, stream.Position);
	}

	internal virtual int GetVersionFor(int version)
	{
		return GetSignature();
	}

	internal void AddOrReplaceLink(LinkedLayerData link)
	{
		System.Guid key = link.GetUniqueId();
		// Branching on the incoming id means this path never reaches AddLink's duplicate-id
		// exception.
		if (linksById.ContainsKey(key))
		{
			ReplaceLink(link.GetUniqueId(), link);
		}
		else
		{
			AddLink(link);
		}
	}

	internal void RemoveLink(System.Guid id)
	{
		if (!linksById.ContainsKey(id))
		{
			throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringTable.GetString(1522734858));
		}
		linksById.Remove(id);
		// Every link with the id is left out, and the array is cut to the links kept.
		int lastIndex = links.Length - 1;
		LinkedLayerData[] array = new LinkedLayerData[lastIndex];
		int count = 0;
		for (int i = 0; i <= lastIndex; i++)
		{
			if (links[i].GetUniqueId() != id)
			{
				array[count++] = links[i];
			}
		}
		System.Array.Resize(ref array, count);
		links = array;
	}

	internal void AddLink(LinkedLayerData link)
	{
		// Validation runs before anything changes, so a link of another source type leaves both
		// collections untouched.
		ValidateLink(link);
		if (linksById.ContainsKey(link.GetUniqueId()))
		{
			throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringTable.GetString(1522735013));
		}
		linksById.Add(link.GetUniqueId(), link);
		int length = links.Length;
		// The array is rebuilt one slot longer with the new link last, so the array keeps links in
		// insertion order.
		LinkedLayerData[] array = new LinkedLayerData[length + 1];
		array[length] = link;
		for (int i = 0; i < length; i++)
		{
			array[i] = links[i];
		}
		links = array;
	}

	internal void ReplaceLink(System.Guid id, LinkedLayerData link)
	{
		ValidateLink(link);
		if (!linksById.ContainsKey(id))
		{
			throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringTable.GetString(1522735013));
		}
		linksById[link.GetUniqueId()] = link;
		int length = links.Length;
		for (int i = 0; i < length; i++)
		{
			// Every array slot holding the given id is overwritten with the new link.
			if (links[i].GetUniqueId() == id)
			{
				links[i] = link;
			}
		}
	}

	internal void ValidateLinks(LinkedLayerData[] items)
	{
		if (items == null)
		{
			return;
		}
		foreach (LinkedLayerData link in items)
		{
			ValidateLink(link);
		}
	}

	private void ValidateLink(LinkedLayerData link)
	{
		if (sourceType != link.GetLinkType() || sourceType != link.GetLinkType())
		{
			throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringTable.GetString(1522734699));
		}
	}
}
