/*
 * Holds two optional item lists and an options handle, and encodes them as one ASN.1 sequence. The
 * lists can come from arrays, general sequences or read-only collections. In the sequence and
 * read-only constructors, a null input leaves that list null. The static factories return an
 * existing instance as it is, or build one from a value or source.
 */
using System.Collections.Generic;

/// <summary>
/// Pair of optional item collections with their options.
/// </summary>
internal sealed partial class PairedCollections : DocumentHandleBase
{
	private readonly ValueList2 mFirst;
	private readonly ValueList2 mSecond;
	private readonly OptionsHandle mOptions;

	public PairedCollections(TrailingItem[] first, LeadingItem[] second, OptionsHandle options)
	{
		mFirst = ItemList2.CreateOrNull(first);
		mSecond = ItemList2.CreateOrNull(second);
		mOptions = options;
	}

	public PairedCollections(IEnumerable<TrailingItem> first, IEnumerable<LeadingItem> second, OptionsHandle options)
	{
		// Null inputs are skipped and leave the field null. Non-null inputs are first gathered
		// into an ItemList.
		if (first != null)
			mFirst = ItemList2.CreateFromSequence(ItemList.FromEnumerable(first));
		if (second != null)
			mSecond = ItemList2.CreateFromSequence(ItemList.FromEnumerable(second));
		mOptions = options;
	}

	public PairedCollections(IReadOnlyCollection<TrailingItem> first, IReadOnlyCollection<LeadingItem> second, OptionsHandle options)
	{
		if (first != null)
			mFirst = ItemList2.CreateFromReadOnly(first);
		if (second != null)
			mSecond = ItemList2.CreateFromReadOnly(second);
		mOptions = options;
	}

	public static PairedCollections FromObject(object value)
	{
		if (value == null)
			return null;

		// An existing instance is returned as it is, not copied. Any other value goes through
		// ValueList2.GetInstance.
		PairedCollections collections = value as PairedCollections;
		if (collections != null)
			return collections;

		return new PairedCollections(ValueList2.GetInstance(value));
	}

	public static PairedCollections FromSource(ValueSource2 source, bool explicitly)
	{
		return new PairedCollections(ValueList2.GetInstance(source, explicitly));
	}

	public static PairedCollections FromSourceLazy(ValueSource2 source, bool explicitly)
	{
		// Differs from FromSource only in calling GetOptionalInstance instead of GetInstance.
		return new PairedCollections(ValueList2.GetOptionalInstance(source, explicitly));
	}

	public OptionsHandle GetOptions()
	{
		return mOptions;
	}

	public override Asn1Object GetDataHandle()
	{
		// Tags 0, 1 and 2 let a reader tell the two lists and the options apart within the
		// sequence.
		ItemList items = new ItemList(3);
		items.AddTagged(true, 0, mFirst);
		items.AddTagged(true, 1, mSecond);
		items.AddTagged(true, 2, mOptions);
		return ItemList2.CreateFromSequence(items);
	}
}
