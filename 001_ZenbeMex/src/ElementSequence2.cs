/// <summary>
/// Wraps TripleSequence items as a DocumentHandleBase whose data handle is the ValueList2 built in
/// the constructor. Each constructor builds that list through a different ItemList2 factory, and
/// the enumerable and read-only forms throw ArgumentNullException for null. Wrap returns null for
/// null and an existing ElementSequence2 unchanged; otherwise it builds a new one from
/// ValueList2.brye.
/// </summary>
internal sealed class ElementSequence2 : DocumentHandleBase
{
		private readonly ValueList2 values;
		public ElementSequence2(params TripleSequence[] items)
		{
			// The array converts to DocumentHandleBase[] through array covariance, with no copy.
			DocumentHandleBase[] handles = items;
			values = ItemList2.CreateFromItems(handles);
		}

		public ElementSequence2(System.Collections.Generic.IEnumerable<TripleSequence> items)
		{
			if (items == null)
				throw new System.ArgumentNullException(StringTable.cgza(1245986939));
			values = ItemList2.CreateFromSequence(ItemList.acer((System.Collections.Generic.IEnumerable<DocumentHandleBase>)items));
		}

		public ElementSequence2(System.Collections.Generic.IReadOnlyCollection<TripleSequence> items)
		{
			if (items == null)
				throw new System.ArgumentNullException(StringTable.cgza(1245986928));
			values = ItemList2.CreateFromReadOnly(items);
		}

		public static ElementSequence2 Wrap(object value)
		{
			if (value == null)
				return null;
			ElementSequence2 sequence = value as ElementSequence2;
			if (sequence != null)
				return sequence;
			return new ElementSequence2(ValueList2.brye(value));
		}

		public static ElementSequence2 FromSource(ValueSource2 source, bool isExplicit)
		{
			return new ElementSequence2(ValueList2.brye(source, isExplicit));
		}

		public static ElementSequence2 FromFilteredSource(ValueSource2 source, bool isExplicit)
		{
			return new ElementSequence2(ValueList2.bryf(source, isExplicit));
		}

		public override Asn1Object GetDataHandle()
		{
			return values;
		}
}
