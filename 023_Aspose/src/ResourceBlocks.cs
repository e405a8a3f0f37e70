/*
 * Reads and replaces the resource items stored in a TiffDirectory's entries of the resources field
 * kind. GetResources concatenates the items of each entry found, in order. SetResources copies the
 * entry list, finds or adds one such entry, stores the items there and writes the list back.
 */
using System.Collections.Generic;

[CategoryAttribute(CategoryKind.Internal)]
internal sealed partial class ResourceBlocks
{
	[ConstructorMarkerAttribute]
	private ResourceBlocks()
	{
	}

	public ResourceBlocks(TiffDirectory directory)
	{
		if (directory == null)
		{
			// A null directory is rejected here, so later calls can use bhk without checking it.
			throw new System.ArgumentNullException(ResourceStrings.GetString(-1405852021));
		}
		bhk = directory;
	}

	public System.Collections.Generic.List<ContentItem> GetResources()
	{
		System.Collections.Generic.List<ContentItem> list = new System.Collections.Generic.List<ContentItem>();
		foreach (IfdEntry item in FindResourceEntries())
		{
			list.AddRange(ElementHelpers.GetEntries(item));
		}
		return list;
	}

	public void SetResources(System.Collections.Generic.List<ContentItem> resources)
	{
		if (resources == null)
		{
			throw new System.ArgumentNullException(ResourceStrings.GetString(-1405852002));
		}
		System.Collections.Generic.List<IfdEntry> list = new System.Collections.Generic.List<IfdEntry>(bhk.GetEntries());
		ElementHelpers.SetEntries(ElementHelpers.GetOrAddItem(list, FieldKind2.PhotoshopResources), resources);
		// Edits to the copied list reach the directory only through this write-back.
		bhk.SetEntries(list.ToArray());
	}

	private System.Collections.Generic.IEnumerable<IfdEntry> FindResourceEntries()
	{
		return ElementHelpers.FindByKind(bhk.GetEntries(), FieldKind2.PhotoshopResources);
	}
}
