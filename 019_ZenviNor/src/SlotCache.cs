/*
 * Keeps per-slot Change values as sparse overrides on top of defaults computed by a factory. Reads
 * return the stored override or a freshly computed default. Assign drops an entry when the value
 * equals the default, so only slots that differ tend to stay stored. GetSlotIds lists only the
 * stored indices, and both UpdateEach and CopyFrom work from such lists.
 */
using System;
using System.Collections.Generic;

internal sealed class SlotCache<TvG, TvM> : ISlotCollection where TvG : struct, IVectorTransform where TvM : struct, IVertexBuffer
{
	/// <summary>
	/// Computes the default for any index and is called on every lookup; its results are not
	/// cached.
	/// </summary>
	private readonly Func<int, Change<TvG, TvM, EmptyAccessor>> defaultFactory;

	private readonly Dictionary<int, Change<TvG, TvM, EmptyAccessor>> overrides;

	internal SlotCache(Func<int, Change<TvG, TvM, EmptyAccessor>> factory)
	{
		defaultFactory = factory;
		overrides = new Dictionary<int, Change<TvG, TvM, EmptyAccessor>>();
	}

	/// <summary>
	/// The new dictionary holds the other cache's entries, so later adds or removals in either
	/// cache do not affect the other.
	/// </summary>
	internal SlotCache(Func<int, Change<TvG, TvM, EmptyAccessor>> factory, SlotCache<TvG, TvM> other)
	{
		defaultFactory = factory;
		overrides = new Dictionary<int, Change<TvG, TvM, EmptyAccessor>>(other.overrides);
	}

	public IReadOnlyCollection<int> GetSlotIds()
	{
		return overrides.Keys;
	}

	/// <summary>
	/// A slot without an override gives a default Change, not the factory value. An overridden slot
	/// combines the override with the factory default for the same index.
	/// </summary>
	Change<IVisitor, VertexDelta, EmptyAccessor> ISlotCollection.GetSlotEntry(int index)
	{
		if (!overrides.TryGetValue(index, out var value))
		{
			return default(Change<IVisitor, VertexDelta, EmptyAccessor>);
		}
		Change<TvG, TvM, EmptyAccessor> baseValue = defaultFactory(index);
		IVisitor geometry = value.Geometry.MultiplyBy(baseValue.Geometry);
		VertexDelta material = value.Material.Copy(baseValue.Material);
		return new Change<IVisitor, VertexDelta, EmptyAccessor>(in geometry, in material);
	}

	public void Set(int index, IVisitor geometry, VertexDelta material)
	{
		// If both arguments are their defaults, the override is cleared and nothing is stored.
		if (object.Equals(geometry, default(IVisitor)) && object.Equals(material, default(VertexDelta)))
		{
			RemoveOverride(index);
			return;
		}
		// The change starts from the slot's default instead of any stored override. It is stored
		// without the comparison against the default that Assign performs.
		Change<TvG, TvM, EmptyAccessor> change = defaultFactory(index);
		change.Geometry.ApplyTransform(in geometry);
		// The material is appended only when TvM is a real accessor type.
		if (typeof(TvM) != typeof(EmptyAccessor))
		{
			change.Material.Append(in material);
		}
		StoreOverride(index, change);
	}

	IRenderSettings ISlotCollection.GetSlot(int index)
	{
		if (overrides.TryGetValue(index, out var value))
		{
			return value;
		}
		return defaultFactory(index);
	}

	public Change<TvG, TvM, EmptyAccessor> Get(int index)
	{
		if (overrides.TryGetValue(index, out var value))
		{
			return value;
		}
		return defaultFactory(index);
	}

	public void Assign(int index, Change<TvG, TvM, EmptyAccessor> change)
	{
		// A value equal to the default removes the override, which keeps the dictionary sparse.
		if (object.Equals(change, defaultFactory(index)))
		{
			RemoveOverride(index);
		}
		else
		{
			StoreOverride(index, change);
		}
	}

	private void StoreOverride(int index, Change<TvG, TvM, EmptyAccessor> change)
	{
		overrides[index] = change;
	}

	private void RemoveOverride(int index)
	{
		overrides.Remove(index);
	}

	internal void UpdateEach(Func<Change<TvG, TvM, EmptyAccessor>, Change<TvG, TvM, EmptyAccessor>> update)
	{
		// The keys are copied first because Assign can remove entries, and a dictionary cannot be
		// changed while it is being enumerated. Only overridden slots are updated.
		foreach (int key in new List<int>(overrides.Keys))
		{
			Change<TvG, TvM, EmptyAccessor> change = Get(key);
			change = update(change);
			Assign(key, change);
		}
	}

	/// <summary>
	/// Converts each overridden slot of the source through its view transform and assigns the
	/// result here.
	/// </summary>
	internal void CopyFrom(ISlotCollection source, IReadOnlyDictionary<int, int> indexMap, Func<IVectorTransform, Change<TvG, TvM, EmptyAccessor>> convert)
	{
		ArgumentGuard.NotNull(convert, ResourceStrings2.GetString(-923349651));
		foreach (int item in source.GetSlotIds())
		{
			Change<TvG, TvM, EmptyAccessor> change = convert(source.GetSlot(item).GetViewTransform());
			int target = item;
			// With a map, unmapped slots are skipped. For example, the map {3→5} sends slot 3 to 5
			// and drops slot 4. Without a map each slot keeps its index.
			if (indexMap != null && !indexMap.TryGetValue(item, out target))
			{
				target = -1;
			}
			// A negative target, whether from a missing mapping or a negative source index, is
			// dropped.
			if (target >= 0)
			{
				Assign(target, change);
			}
		}
	}
}
