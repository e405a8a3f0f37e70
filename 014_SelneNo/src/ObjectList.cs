/*
 * List of entities with a shallow Clone and with AttachToOwners, which takes every ValueBinding
 * out of the list and adds it to the child items of the DictionaryObject whose handle matches its
 * SoftOwner, comparing lowercased.
 */
using System.Collections.Generic;

[Tag]
internal sealed class ObjectList : List<EntityWithChildren>, System.ICloneable
{
	public object Clone()
	{
		// The copy shares the same item references.
		ObjectList copy = new ObjectList();
		foreach (EntityWithChildren item in this)
		{
			copy.Add(item);
		}
		return copy;
	}

	public void AttachToOwners()
	{
		List<EntityWithChildren> list = FindAll((EntityWithChildren a) => a is ValueBinding);
		RemoveAll((EntityWithChildren a) => a is ValueBinding);
		Dictionary<string, DictionaryObject> dictionary = new Dictionary<string, DictionaryObject>();
		{
			foreach (EntityWithChildren item in this)
			{
				if (item is DictionaryObject)
				{
					// Two handles that differ only in case make Add throw.
					dictionary.Add(item.ObjectHandle.ToLower(), (DictionaryObject)item);
				}
			}
			foreach (ValueBinding item2 in list)
			{
				// Bindings with no SoftOwner or no matching owner are already removed from the
				// list and are not attached anywhere.
				if (item2.SoftOwner != null && dictionary.TryGetValue(item2.SoftOwner.ToLower(), out var value))
				{
					value.GetChildItems().Add(item2);
				}
			}
		}
	}
}
