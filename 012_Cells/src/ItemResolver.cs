/// <summary>
/// Hands out items pulled one at a time from an ItemSource2 through adhg. The first adhg result is
/// kept as the header, and later ones are cached in current until a resolve method consumes the
/// item and clears the field, so each fetched item is returned at most once. TakeCurrent runs
/// ResolveFirst before its first use.
/// </summary>
internal sealed class ItemResolver
{
	private ItemSource2 source;

	private Header header;

	private CurrentItem current;

	private bool firstResolved;

	public ItemResolver(ItemSource2 itemSource)
	{
		source = itemSource;
		header = (Header)(object)itemSource.adhg();
	}

	public Header GetPrimary()
	{
		return header;
	}

	public ContainerKey ResolveFirst()
	{
		firstResolved = true;
		if (current == null)
		{
			current = (CurrentItem)(object)source.adhg();
		}
		// An empty counted sequence is consumed and returned as a key built from Extend(16,
		// false). Otherwise the item stays cached for the next call and null is returned.
		if (current is ICountedSequence && ((ICountedSequence)(object)current).GetCount() == 0)
		{
			ItemSource2 extended = (ItemSource2)(object)((ICountedSequence)(object)current).Extend(16, false);
			current = null;
			return ContainerKey.apyk(extended.ktd());
		}
		return null;
	}

	public TargetItem TakeCurrent()
	{
		if (!firstResolved)
		{
			ResolveFirst();
		}
		if (current == null)
		{
			current = (CurrentItem)(object)source.adhg();
		}
		TargetItem result = (TargetItem)(object)current;
		current = null;
		return result;
	}

	public BindingItem ResolveBinding()
	{
		if (current == null)
		{
			current = (CurrentItem)(object)source.adhg();
		}
		if (current != null)
		{
			ItemSource2 item = (ItemSource2)(object)current;
			current = null;
			return new BindingItem(item);
		}
		return null;
	}

	public TargetItem ResolveAsTarget()
	{
		if (current == null)
		{
			current = (CurrentItem)(object)source.adhg();
		}
		if (current is ICountedSequence)
		{
			CurrentItem item = current;
			current = null;
			return (TargetItem)(object)((ICountedSequence)(object)item).Extend(17, false);
		}
		return null;
	}

	public BlobValue ResolveNative()
	{
		if (current == null)
		{
			current = (CurrentItem)(object)source.adhg();
		}
		CurrentItem item = current;
		current = null;
		return BlobValue.FromObject(item.ktd());
	}

	public TargetItem ResolveTarget()
	{
		if (current == null)
		{
			current = (CurrentItem)(object)source.adhg();
		}
		if (current != null)
		{
			CurrentItem item = current;
			current = null;
			// Requires the cached item to be an ICountedSequence, whereas ResolveAsTarget checks
			// the type and returns null instead.
			return (TargetItem)(object)((ICountedSequence)(object)item).Extend(17, false);
		}
		return null;
	}
}
