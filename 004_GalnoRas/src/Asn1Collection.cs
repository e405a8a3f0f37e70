/*
 * Provides an ordered, list-backed collection of encodable elements that derives from PdfObject.
 * Instances come from the GetInstance overloads or from subclasses, which fill the list with
 * AddElement and may reorder it with SortByEncoding. Reads go through the virtual indexer,
 * GetCount and GetEnumerator, so ToArray, hashing and equality all follow any subclass overrides.
 * Equality and hashing treat a null element as EmptyBinaryBlock.Instance, so a null slot and that
 * instance count as the same value.
 */
using System;
using System.Collections;
using System.Diagnostics;

internal abstract class Asn1Collection : PdfObject, IEnumerable
{
	/// <summary>
	/// Takes the element count when it is created, so elements added later with AddElement are not
	/// reflected in its count.
	/// </summary>
	private sealed class CollectionEnumerator : IGroupNode, IContentProvider
	{
		private readonly Asn1Collection collection;

		private readonly int count;

		private int index;

		public CollectionEnumerator(Asn1Collection collection)
		{
			this.collection = collection;
			count = collection.GetCount();
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly IList items;

	/// <summary>
	/// A null argument passes the type check and comes back as null; any other non-collection
	/// object throws.
	/// </summary>
	public static Asn1Collection GetInstance(object obj)
	{
		if (obj != null && !(obj is Asn1Collection))
		{
			throw new ArgumentException("Unknown object in GetInstance: " + obj.GetType().FullName, "obj");
		}
		return (Asn1Collection)obj;
	}

	/// <summary>
	/// Explicit mode needs an explicitly tagged object and casts its base. Implicit mode wraps an
	/// explicitly tagged base as a single-element ElementList, returns a base collection as it is,
	/// or copies a sequence one element at a time into a new list.
	/// </summary>
	public static Asn1Collection GetInstance(Asn1TaggedObject taggedObject, bool explicitly)
	{
		PdfObject baseObject = taggedObject.GetBaseObject();
		if (explicitly)
		{
			if (!taggedObject.IsExplicit())
			{
				throw new ArgumentException("object implicit - explicit expected.");
			}
			return (Asn1Collection)baseObject;
		}
		if (taggedObject.IsExplicit())
		{
			return new ElementList((AsnEncodable)baseObject);
		}
		if (baseObject is Asn1Collection)
		{
			return (Asn1Collection)baseObject;
		}
		if (baseObject is EncodableSequence)
		{
			ItemList itemList = new ItemList(new AsnEncodable[0]);
			EncodableSequence sequence = (EncodableSequence)baseObject;
			foreach (AsnEncodable item in sequence)
			{
				itemList.AddRange(new AsnEncodable[1] { item });
			}
			return new ElementList(itemList, false);
		}
		throw new ArgumentException("Unknown object in GetInstance: " + taggedObject.GetType().FullName, "obj");
	}

	public virtual IEnumerator GetEnumerator()
	{
		return items.GetEnumerator();
	}

	public IEnumerator Enumerate()
	{
		return GetEnumerator();
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public virtual AsnEncodable this[int index] => (AsnEncodable)items[index];

	public AsnEncodable ItemAt(int index)
	{
		return this[index];
	}

	public int CountItems()
	{
		return GetCount();
	}

	public virtual int GetCount()
	{
		return items.Count;
	}

	public virtual AsnEncodable[] ToArray()
	{
		AsnEncodable[] array = new AsnEncodable[GetCount()];
		for (int i = 0; i < GetCount(); i++)
		{
			array[i] = this[i];
		}
		return array;
	}

	public IGroupNode ToCollection()
	{
		return new CollectionEnumerator(this);
	}

	/// <summary>
	/// Starts from the count, then for each element multiplies by 17 and XORs in the element hash.
	/// For example, two elements with hashes h1 and h2 give ((2*17)^h1)*17^h2, so the order of the
	/// elements changes the result.
	/// </summary>
	protected override int ComputeHashCode()
	{
		object current = null;
		int num = GetCount();
		foreach (object item in this)
		{
			current = item;
			num *= 17;
			if (current == null)
			{
				num ^= EmptyBinaryBlock.Instance.GetHashCode();
			}
			else
			{
				num ^= current.GetHashCode();
			}
		}
		return num;
	}

	protected override bool IsEqualTo(PdfObject other)
	{
		Asn1Collection collection = other as Asn1Collection;
		if (collection == null)
		{
			return false;
		}
		if (GetCount() != collection.GetCount())
		{
			return false;
		}
		IEnumerator enumerator = GetEnumerator();
		IEnumerator enumerator2 = collection.GetEnumerator();
		// The counts already match, so both enumerators run out together and no element is
		// skipped.
		while (enumerator.MoveNext() && enumerator2.MoveNext())
		{
			PdfObject first = GetCurrent(enumerator).GetContent();
			PdfObject second = GetCurrent(enumerator2).GetContent();
			if (!first.Equals(second))
			{
				return false;
			}
		}
		return true;
	}

	private AsnEncodable GetCurrent(IEnumerator enumerator)
	{
		AsnEncodable obj = (AsnEncodable)enumerator.Current;
		if (obj == null)
		{
			return EmptyBinaryBlock.Instance;
		}
		return obj;
	}

	/// <summary>
	/// Compares the bytes in order; if one array is a prefix of the other, the shorter one counts
	/// as smaller. For example, {1,2} against {1,2,3} returns true, and {1,3} against {1,2,9}
	/// returns false.
	/// </summary>
	private bool IsLessOrEqual(byte[] first, byte[] second)
	{
		int num = Math.Min(first.Length, second.Length);
		for (int i = 0; i != num; i++)
		{
			if (first[i] != second[i])
			{
				return first[i] < second[i];
			}
		}
		return num == first.Length;
	}

	/// <summary>
	/// Bubble-sorts the elements into ascending order of their encoded bytes. Equal encodings are
	/// not swapped, so their order is kept.
	/// </summary>
	protected internal void SortByEncoding()
	{
		if (items.Count <= 1)
		{
			return;
		}
		bool flag = true;
		int num = items.Count - 1;
		while (flag)
		{
			int num2 = 0;
			int num3 = 0;
			// Holds the encoding of the largest element seen so far in this pass; after a swap it
			// stays the same, because that element has moved to the next slot.
			byte[] bytes = ((AsnEncodable)items[0]).GetBytes();
			flag = false;
			while (num2 != num)
			{
				byte[] bytes2 = ((AsnEncodable)items[num2 + 1]).GetBytes();
				if (IsLessOrEqual(bytes, bytes2))
				{
					bytes = bytes2;
				}
				else
				{
					object obj = items[num2];
					items[num2] = items[num2 + 1];
					items[num2 + 1] = obj;
					flag = true;
					num3 = num2;
				}
				num2++;
			}
			// Nothing after the last swap moved in this pass, so the next pass stops there; with
			// no swap at all, the flag ends the loop.
			num = num3;
		}
	}

	protected internal void AddElement(AsnEncodable element)
	{
		items.Add(element);
	}

	public override string ToString()
	{
		return CollectionUtilities.FormatList(items);
	}

	protected internal Asn1Collection(int capacity)
	{
		items = EnvironmentHelpers.NewListWithCapacity(capacity);
	}
}
