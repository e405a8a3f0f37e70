/*
 * Groups attribute pairs by their object identifier, keeping a single pair as a bare value and
 * switching to a list once a key repeats. Every constructor except the dictionary ones feeds pairs
 * through AddEntry, and every reader (indexer, GetAll, Count, GetAllValues) handles both the bare
 * and the list shape. WithEntry and Without build a second collection over the current table and
 * then add to or remove from that one.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;

internal sealed class AttributeCollection3
{
	private readonly IDictionary _attributes;

	[Obsolete]
	public AttributeCollection3(Hashtable A_0)
	{
		_attributes = EnvironmentHelpers.HashtableFromDictionary((IDictionary)A_0);
	}

	public AttributeCollection3(IDictionary A_0)
	{
		_attributes = EnvironmentHelpers.HashtableFromDictionary(A_0);
	}

	public AttributeCollection3(ItemList A_0)
	{
		_attributes = EnvironmentHelpers.NewHashtableWithCapacity(A_0.Length());
		foreach (AsnEncodable item in A_0)
		{
			NodePair3 obj = NodePair3.FromObject(item);
			AddEntry(obj);
		}
	}

	public AttributeCollection3(Asn1Collection A_0)
	{
		_attributes = EnvironmentHelpers.NewHashtableWithCapacity(A_0.GetCount());
		for (int i = 0; i != A_0.GetCount(); i++)
		{
			NodePair3 obj = NodePair3.FromObject(A_0[i]);
			AddEntry(obj);
		}
	}

	/// <summary>
	/// The first pair for a key is stored bare, the second turns it into a two-item list, and later
	/// ones copy the list and append. Three pairs p1, p2, p3 with one key give p1, then [p1, p2],
	/// then [p1, p2, p3].
	/// </summary>
	private void AddEntry(NodePair3 A_0)
	{
		ObjectIdentifier key = A_0.Left();
		object obj = _attributes[key];
		if (obj == null)
		{
			_attributes[key] = A_0;
			return;
		}
		IList list;
		if (obj is NodePair3)
		{
			list = EnvironmentHelpers.NewList();
			list.Add(obj);
			list.Add(A_0);
		}
		else
		{
			list = new ArrayList((IList)obj);
			list.Add(A_0);
		}
		_attributes[key] = list;
	}

	[IndexerName("Entry")]
	public NodePair3 this[ObjectIdentifier A_0]
	{
		// For a repeated key, element 0 of the list is returned, which is the earliest pair added.
		get
		{
			object obj = _attributes[A_0];
			if (obj is IList)
			{
				return (NodePair3)((IList)obj)[0];
			}
			return (NodePair3)obj;
		}
	}

	public NodePair3 GetFirst(ObjectIdentifier A_0)
	{
		return this[A_0];
	}

	public ItemList GetAll(ObjectIdentifier A_0)
	{
		ItemList obj = new ItemList(new AsnEncodable[0]);
		// When the lookup yields null, neither branch runs and an empty list is returned.
		object obj2 = _attributes[A_0];
		if (obj2 is IList)
		{
			foreach (NodePair3 item in (IList)obj2)
			{
				obj.AddRange(new AsnEncodable[1] { item });
			}
		}
		else if (obj2 != null)
		{
			obj.AddRange(new AsnEncodable[1] { (NodePair3)obj2 });
		}
		return obj;
	}

	public int Count()
	{
		// List values count by their length, so a key holding three pairs plus a key holding one
		// gives 4.
		int num = 0;
		foreach (object value in _attributes.Values)
		{
			if (value is IList)
			{
				num += ((IList)value).Count;
			}
			else
			{
				num++;
			}
		}
		return num;
	}

	public IDictionary ToDictionary()
	{
		return EnvironmentHelpers.HashtableFromDictionary(_attributes);
	}

	public Hashtable ToHashtable()
	{
		return new Hashtable(_attributes);
	}

	public ItemList GetAllValues()
	{
		ItemList obj2 = new ItemList(new AsnEncodable[0]);
		// Every stored item goes through NodePair3.FromObject, and list entries are flattened into
		// the result.
		foreach (object value in _attributes.Values)
		{
			if (value is IList)
			{
				foreach (object item in (IList)value)
				{
					obj2.AddRange(new AsnEncodable[1] { NodePair3.FromObject(item) });
				}
				continue;
			}
			obj2.AddRange(new AsnEncodable[1] { NodePair3.FromObject(value) });
		}
		return obj2;
	}

	public ExtensionWrapper ToAttributeList()
	{
		return new ExtensionWrapper(GetAllValues());
	}

	public AttributeCollection3 WithEntry(ObjectIdentifier A_0, AsnEncodable A_1)
	{
		AttributeCollection3 obj = new AttributeCollection3(_attributes);
		// The value is wrapped in an ElementList before it is paired with the key.
		obj.AddEntry(new NodePair3(A_0, (Asn1Collection)new ElementList(A_1)));
		return obj;
	}

	public AttributeCollection3 Without(ObjectIdentifier A_0)
	{
		AttributeCollection3 obj = new AttributeCollection3(_attributes);
		obj._attributes.Remove(A_0);
		return obj;
	}
}
