/*
 * Counts how often cell values occur, with fixed buckets for a canonical number, an empty
 * sentinel, true, false and not-available; special numbers count in the number bucket and are
 * replaced by NumberValue.Canonical. Record counts a value in one step, while Enter selects a
 * bucket and Increment or IncrementBy then add to it, or to untrackedCount when the value has no
 * bucket. total counts every addition and is compared with limit.
 */
using System.Collections;

internal sealed class SymbolCounter
{
    private int limit;

    private int total;

    private int untrackedCount;

    private CounterHolder numberCounter;

    private CounterHolder currentCounter;

    private Hashtable counters;

    public SymbolCounter(int maximum)
	{
		limit = maximum;
		total = 0;
		untrackedCount = 0;
		numberCounter = new CounterHolder();
		counters = new Hashtable(8);
		counters.Add(NumberValue.Canonical, numberCounter);
		counters.Add(ArgumentSentinels.Empty2, new CounterHolder());
		counters.Add(BoolValue.True, new CounterHolder());
		counters.Add(BoolValue.False, new CounterHolder());
		counters.Add(ErrorValue.NotAvailable, new CounterHolder());
	}

    public bool ReachedLimit()
	{
		return total >= limit;
	}

	public int Limit()
	{
		return limit;
	}

	public Cell2 Enter(Cell2 cell)
	{
		// Hashtable returns null for a missing key, which marks a value with no bucket.
		currentCounter = (CounterHolder)counters[cell];
		if (currentCounter != null)
		{
			// Once set to -1 this stays -1 until an ordinary untracked value is entered.
			untrackedCount = -1;
		}
		else if (cell.IsNumeric() && ((NumberValue)(object)cell).IsSpecial())
		{
			currentCounter = numberCounter;
			return NumberValue.Canonical;
		}
		else if (untrackedCount < 0)
		{
			untrackedCount = 0;
		}
		return cell;
	}

    public void Increment()
    {
        total++;
        // A non-negative untrackedCount means the last entered value had no bucket, so the count
        // goes there instead of to currentCounter.
        if (untrackedCount >= 0)
        {
            untrackedCount++;
        }
        else
        {
            currentCounter.Count++;
        }
    }

    public void IncrementBy(int amount)
    {
        total += amount;
        if (untrackedCount >= 0)
        {
            untrackedCount += amount;
        }
        else
        {
            currentCounter.Count += amount;
        }
    }

    public Cell2 Record(Cell2 cell)
	{
		// Unlike Enter, leaves currentCounter and untrackedCount unchanged.
		total++;
		object counter = counters[cell];
		if (counter != null)
		{
			((CounterHolder)counter).Count++;
		}
		else if (cell.IsNumeric() && ((NumberValue)(object)cell).IsSpecial())
		{
			numberCounter.Count++;
			return NumberValue.Canonical;
		}
		return cell;
	}

	public int CountOf(Cell2 cell)
	{
		object counter = counters[cell];
		if (counter != null)
		{
			return ((CounterHolder)counter).Count;
		}
		return 0;
	}

    public Cell2 MostFrequent()
    {
        // Starts from the entered bucket, or from the empty sentinel when the last value was
        // untracked; only a strictly higher count replaces it, so ties keep the earlier candidate,
        // and Hashtable key order is unspecified.
        Cell2 result = null;
        CounterHolder best;
        if (untrackedCount < 0)
        {
            best = currentCounter;
        }
        else
        {
            result = ArgumentSentinels.Empty2;
            best = (CounterHolder)counters[result];
        }

        foreach (Cell2 key in counters.Keys)
        {
            CounterHolder counter = (CounterHolder)counters[key];
            if (counter.Count > best.Count)
            {
                result = key;
                best = counter;
            }
        }

        return result;
    }
}
