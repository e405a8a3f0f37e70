/*
 * Reads a fixed sequence of items from an IRecordIterator through a single look-ahead slot,
 * pending. Each Take method fetches the next item when the slot is empty and consumes it only if
 * it fits, so an optional item that was left behind is offered to the next call. The constructor
 * consumes the header and throws aly unless dbxi(0) holds. TakeRecord runs TakeNextElement first
 * if it has not run yet, and TakeFallback tolerates a missing item only when the preceding
 * TakeEntry set allowMissingFallback.
 */
using System.Runtime.CompilerServices;

internal sealed class ItemReader
{
	private IRecordIterator iterator;

	private IntegerValue header;

	private IDataProvider pending;

	private bool elementTaken;

	private bool allowMissingFallback;

	public IntegerValue GetHeader()
	{
		return header;
	}

	public PairSequence TakeNextElement()
	{
		elementTaken = true;
		if (pending == null)
		{
			pending = iterator.Next();
		}
		// Only an ICounterRange for which bqro(0) holds is consumed; anything else stays pending
		// and null is returned.
		if (pending is ICounterRange range && range.bqro(0))
		{
			IRecordIterator sequence = (IRecordIterator)range.bqro(false, 16);
			pending = null;
			return PairSequence.FromObject(sequence.GetDataHandle());
		}
		return null;
	}

	public IRecordReader2 TakeRecord()
	{
		if (!elementTaken)
		{
			TakeNextElement();
		}
		if (pending == null)
		{
			pending = iterator.Next();
		}
		// The cast throws InvalidCastException for an item of any other type; a null item comes
		// back as null.
		IRecordReader2 result = (IRecordReader2)pending;
		pending = null;
		return result;
	}

	public ItemWrapper2 TakeEntry()
	{
		if (pending == null)
		{
			pending = iterator.Next();
		}
		if (pending != null)
		{
			IRecordIterator entryIterator = (IRecordIterator)pending;
			pending = null;
			ItemWrapper2 result = new ItemWrapper2(entryIterator);
			allowMissingFallback = ContentTypes.eykv.bqoy((Asn1Object)result.esyw());
			return result;
		}
		return null;
	}

	public IRecordReader2 TakeFallback()
	{
		if (pending == null)
		{
			pending = iterator.Next();
		}
		if (pending is ICounterRange range)
		{
			pending = null;
			return (IRecordReader2)ExpressionFactory2.eopk(range, 1, false, 17);
		}
		if (!allowMissingFallback)
		{
			// Fails when the item is not a range and the entry did not allow its absence;
			// otherwise the item stays pending.
			throw new aly(StringTable.cgza(1246000817));
		}
		return null;
	}

	public Asn1Factory TakeTail()
	{
		if (pending == null)
		{
			pending = iterator.Next();
		}
		IDataProvider result = pending;
		pending = null;
		return Asn1Factory.egcd((object)result.GetDataHandle());
	}

	public IRecordReader2 TakeSection()
	{
		if (pending == null)
		{
			pending = iterator.Next();
		}
		if (pending != null)
		{
			ICounterRange range = (ICounterRange)pending;
			pending = null;
			return (IRecordReader2)ExpressionFactory2.eopk(range, 2, false, 17);
		}
		return null;
	}

	public ItemReader(IRecordIterator source)
	{
		iterator = source;
		header = (IntegerValue)source.Next();
		if (!header.dbxi(0))
		{
			throw new aly(StringTable.cgza(1246000932));
		}
	}
}
