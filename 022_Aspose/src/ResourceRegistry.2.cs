/*
 * Maps names to ProfileBindingBase entries and resolves each one on its first request, caching the
 * result in the entry's Profile. It also keeps lists of items and records.
 */
using System.Collections.Generic;

internal sealed partial class ResourceRegistry
{
	private TokenCharTables tokenTables;

	private Aspose.PSD.StreamContainer streamContainer;

	private List<ItemContainerBase> items = new List<ItemContainerBase>();

	private List<DimensionPair2> records = new List<DimensionPair2>();

	private Dictionary<string, ProfileBindingBase> entries = new Dictionary<string, ProfileBindingBase>();

	/// <summary>
	/// Initializes a new instance of the <see cref="ResourceRegistry" /> class.
	/// </summary>
	/// <param name="container">Source psd stream.</param>
	public ResourceRegistry(Aspose.PSD.StreamContainer container)
	{
		streamContainer = container;
		tokenTables = new TokenCharTables();
	}

	public int GetItemCount()
	{
		return items.Count;
	}

	public void Register(string name, ProfileBindingBase locator)
	{
		// A duplicate name throws ArgumentException from Dictionary.Add.
		entries.Add(name, locator);
	}

	public void AddRecord(DimensionPair2 record)
	{
		records.Add(record);
	}

	public PendingEntry Resolve(string name)
	{
		if (!entries.TryGetValue(name, out var value))
		{
			return null;
		}
		// An entry is resolved once; later calls return the cached profile.
		if (value.Profile() == null)
		{
			BigEndianDescriptor descriptor = value as BigEndianDescriptor;
			IntPair pair = value as IntPair;
			if (descriptor != null)
			{
				value.Profile(LayerLoader.LoadLayer(descriptor.GetOffset(), streamContainer, tokenTables));
			}
			else if (pair != null)
			{
				// An IntPair with Width 3 and Height 7 resolves the entry "3.stn" and takes its
				// block 7. That entry must exist and be a ResourceSource.
				string key = pair.Width() + ".stn";
				ResourceSource source = Resolve(key) as ResourceSource;
				value.Profile(source.GetBlock(pair.Height()));
			}
		}
		// Stays null when the entry is neither a BigEndianDescriptor nor an IntPair.
		return value.Profile();
	}

	public bool HasEntry(string name)
	{
		return entries.ContainsKey(name);
	}

	public void AddItem(ItemContainerBase path)
	{
		items.Add(path);
	}

	public ItemContainerBase GetItem(int index)
	{
		return items[index];
	}
}
