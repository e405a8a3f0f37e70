/*
 * Wraps an ASN.1 sequence whose elements are SequenceEntry values. GetInstance adopts either an
 * existing wrapper or a raw Asn1Sequence, GetEntries converts the elements into typed entries, and
 * ToAsn1Object hands back the held sequence unchanged.
 */
using System;

namespace Org.BouncyCastle.Asn1
{
	internal sealed class EntrySequence : Asn1Encodable
	{
		private readonly Asn1Sequence sequence;

		private EntrySequence(Asn1Sequence sequence)
		{
			this.sequence = sequence;
		}

		public EntrySequence(params SequenceEntry[] entries)
		{
			this.sequence = new DerSequence(entries);
		}

		public static EntrySequence GetInstance(object obj)
		{
			if (obj is EntrySequence)
			{
				return (EntrySequence)obj;
			}
			if (obj is Asn1Sequence)
			{
				return new EntrySequence((Asn1Sequence)obj);
			}
			// Any other input type is rejected, and the message includes that type's name.
			throw new ArgumentException(StringTable.Get(-612737462) + obj.GetType().Name, StringTable.Get(-612744691));
		}

		public SequenceEntry[] GetEntries()
		{
			// Each call builds a new array and converts every element again.
			SequenceEntry[] array = new SequenceEntry[this.sequence.Count];
			for (int i = 0; i != array.Length; i++)
			{
				array[i] = SequenceEntry.GetInstance(this.sequence[i]);
			}
			return array;
		}

		public override Asn1Object ToAsn1Object()
		{
			return this.sequence;
		}
	}
}
