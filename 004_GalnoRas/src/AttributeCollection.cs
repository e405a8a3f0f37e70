/*
 * Wraps a dictionary of attributes keyed by OID string and checks in the constructor that every
 * key is a string and every value an AsnEncodable. Lookups work by ObjectIdentifier, through its
 * GetId string, or by a plain string, and the keys are exposed as an enumerator or as an
 * enumerable.
 */
using System;
using System.Collections;

internal abstract class AttributeCollection
{
	private readonly IDictionary _attributes;

	protected internal AttributeCollection(IDictionary attributes)
	{
		_attributes = attributes;

		// The dictionary reference is kept rather than copied, so entries the caller adds to it
		// later are never checked.
		foreach (DictionaryEntry entry in attributes)
		{
			if (!(entry.Key is string))
				throw new ArgumentException("Attribute keys must be of type: " + typeof(string).FullName, "attributes");

			if (!(entry.Value is AsnEncodable))
				throw new ArgumentException("Attribute values must be of type: " + typeof(AsnEncodable).FullName, "attributes");
		}
	}

	public AsnEncodable GetAttribute(ObjectIdentifier oid)
	{
		return (AsnEncodable)_attributes[oid.GetId()];
	}

	public AsnEncodable GetAttribute(string oid)
	{
		return (AsnEncodable)_attributes[oid];
	}

	public IEnumerator GetKeyEnumerator()
	{
		return _attributes.Keys.GetEnumerator();
	}

	public AsnEncodable this[ObjectIdentifier oid]
	{
		get { return (AsnEncodable)_attributes[oid.GetId()]; }
	}

	public AsnEncodable GetValue(string oid)
	{
		return (AsnEncodable)_attributes[oid];
	}

	public IEnumerable GetKeys()
	{
		return new EnumerableWrapper(_attributes.Keys);
	}
}
