/*
 * Wraps an ElementSet and returns its entries as ClauseBinding objects in a new list, in set
 * order. It returns either all entries or only those whose identifier equals a given
 * ObjectIdentifier. FromObject accepts an existing wrapper, a bare ElementSet or an
 * ItemArrayProvider, and GetIdentity hands back the wrapped set.
 */
using System;
using System.Collections;

internal sealed class WrappedItemList : SerializableBase
{
	public static readonly ObjectIdentifier ItemKeyPrimary = ResourceKeys.aipe;

	public static readonly ObjectIdentifier ItemKeySecondary = ResourceKeys.ResourceKey072;

	public static readonly ObjectIdentifier ItemKeyTertiary = ResourceKeys.aipg;

	public static readonly ObjectIdentifier ExtraKeyOne = AesAlgorithms.RootChildNode16;

	public static readonly ObjectIdentifier ExtraKeyTwo = AesAlgorithms.axco;

	public static readonly ObjectIdentifier ExtraKeyThree = AesAlgorithms.axch;

	public static readonly ObjectIdentifier LookupKeyOne = new ObjectIdentifier(StringPool.Lookup(-188346555));

	public static readonly ObjectIdentifier LookupKeyTwo = new ObjectIdentifier(StringPool.Lookup(-188333875));

	public static readonly ObjectIdentifier LookupKeyThree = new ObjectIdentifier(StringPool.Lookup(-188349911));

	public static readonly ObjectIdentifier ItemKeyCount = ResourceKeys.ainm;

	public static readonly ObjectIdentifier ItemKeyIndex = ResourceKeys.ainn;

	private ElementSet elements;

	public WrappedItemList(ElementSet a)
	{
		this.elements = a;
	}

	public static WrappedItemList FromObject(object a)
	{
		// null comes back as null, and an existing wrapper is returned as is rather than
		// rewrapped.
		if (a == null || a is WrappedItemList)
		{
			return (WrappedItemList)a;
		}
		if (a is ElementSet)
		{
			return new WrappedItemList((ElementSet)a);
		}
		if (a is ItemArrayProvider)
		{
			// Only the first element of aqtq() is used, and the cast throws if that element is not
			// an ElementSet.
			return new WrappedItemList((ElementSet)((ItemArrayProvider)a).aqtq()[0]);
		}
		// Any other type raises an ArgumentException that includes the type name.
		throw new ArgumentException(StringPool.Lookup(-188233160) + StreamUtil.GetTypeName(a), StringPool.Lookup(-188333920));
	}

	public ArrayList GetArrayList(ObjectIdentifier a)
	{
		ArrayList arrayList = new ArrayList();
		this.CollectItems(a, arrayList);
		return arrayList;
	}

	public IList GetItemList(ObjectIdentifier a)
	{
		IList list = StreamUtil.CreateArrayList();
		this.CollectItems(a, list);
		return list;
	}

	private void CollectItems(ObjectIdentifier a, IList b)
	{
		// A null identifier turns off filtering, so every element is converted and added.
		if (a == null)
		{
			foreach (object item in this.elements)
			{
				ClauseBinding binding = ClauseBinding.FromObject(item);
				b.Add(binding);
			}
		}
		else
		{
			foreach (object item in this.elements)
			{
				ClauseBinding binding = ClauseBinding.FromObject(item);
				if (a.Equals(binding.GetIdentifier()))
				{
					b.Add(binding);
				}
			}
		}
	}

	public override Asn1Object GetIdentity()
	{
		return this.elements;
	}
}
