/*
 * Wraps a sequence holding a key, an algorithm identity and an optional tagged value. FromObject
 * returns an existing instance or parses an ElementSet with exactly two items: a Header whose
 * abwz() is 0, then the inner sequence. GetIdentity rebuilds that two-item form with a fresh
 * Header(0) in front.
 */
using System;

namespace Aspose.Cells.GridDesktop
{
	sealed class TaggedValue2 : SerializableBase
	{
		private readonly ElementSet sequence;
		private TaggedValue2(ElementSet source)
		{
			if (source.Count() != 2)
			{
				throw new System.ArgumentException(StringPool.Lookup(-188230759), StringPool.Lookup(-188348941));
			}
			if (((Header) source[0]).abwz() != 0)
			{
				throw new System.ArgumentException(StringPool.Lookup(-188348988));
			}
			sequence = (ElementSet) source[1];
		}
		public TaggedValue2(ObjectIdentifier key, Algorithm algorithm, SerializableBase optional)
		{
			sequence = new NodeWrapper(new SerializableBase[] {key, algorithm.GetIdentity(), new CollectionSerializer(false, 0, optional)});
		}
		public static TaggedValue2 FromObject(object value)
		{
			if (value is TaggedValue2)
			{
				return (TaggedValue2) value;
			}
			if (value is ElementSet)
			{
				return new TaggedValue2((ElementSet) value);
			}
			// Any other type ends in ArgumentException with the value's type name appended to the
			// message.
			throw new System.ArgumentException(StringPool.Lookup(-188232898) + StreamUtil.GetTypeName(value), StringPool.Lookup(-188348965));
		}
		public ObjectIdentifier GetKey()
		{
			return (ObjectIdentifier) sequence[0];
		}
		public Algorithm GetValue()
		{
			return Algorithm.cbac(sequence[1]);
		}
		public BlobValue GetOptional()
		{
			// Index 2 exists only when the sequence has three items; otherwise null is returned.
			if (sequence.Count() == 3)
			{
				return BlobValue.FromObject((AsnContextTag) sequence[2], false);
			}
			return null;
		}
		public override Asn1Object GetIdentity()
		{
			SerializableBase[] items = new SerializableBase[2];
			items[0] = new Header(0);
			SerializableBase[] target = items;
			int index = 1;
			target[index] = sequence;
			return new NodeWrapper(items);
		}
	}
}
