/*
 * Accepts a cfb item only if the eugp value of its apgk reaches the configured capacity and the
 * item matches one of the filter items. A match means the same reference, or equal apgk and equal
 * apgi values. The static constructor fills the default list once with ten qfd values. Each
 * instance copies the list it is given, so later changes to the source list do not reach it.
 */
using System;
using System.Collections.Generic;

internal sealed class KnownFormatFilter : ITokenValidator
{
    public static readonly int DefaultCapacity = 2048;

    private static readonly List<cfb> s_defaultItems = new List<cfb>();

    protected readonly IList<cfb> m_Items;

    protected readonly int capacity;

    static KnownFormatFilter()
    {
        AddDefault(qfd.dopw);
        AddDefault(qfd.dopz);
        AddDefault(qfd.doqc);
        AddDefault(qfd.doqf);
        AddDefault(qfd.doqi);
        AddDefault(qfd.doqp);
        AddDefault(qfd.doqs);
        AddDefault(qfd.doqv);
        AddDefault(qfd.doqy);
        AddDefault(qfd.dorb);
    }

	public KnownFormatFilter()
		: this(DefaultCapacity)
	{
	}

	public KnownFormatFilter(int minCapacity)
		: this(s_defaultItems, minCapacity)
	{
	}

	public KnownFormatFilter(IList<cfb> items, int minCapacity)
	{
		m_Items = new List<cfb>(items);
		capacity = minCapacity;
	}

    private static void AddDefault(cfb item)
    {
        s_defaultItems.Add(item);
    }

	public bool Validate(cfb item)
    {
        // The size check runs first and short-circuits, so an item below capacity skips the list
        // scan. For example, with the default 2048, an item whose eugp is 1024 fails even if it is
        // in the list.
        return HasMinimumSize(item) && MatchesAnyFilter(item);
    }

    public int GetCapacity()
    {
        return capacity;
    }

    protected bool IsSameItem(cfb item, cfb other)
    {
        // Both apgk and apgi must match. Each key is compared by reference first, then with
        // Equals.
        return ReferenceEquals(item, other) || IsSameKey(item.apgk(), other.apgk()) && IsSameKey(item.apgi(), other.apgi());
    }

    protected bool IsSameKey(BigNumber2 key, BigNumber2 other)
    {
        return ReferenceEquals(key, other) || key.Equals(other);
    }

    protected bool MatchesAnyFilter(cfb item)
    {
        foreach (cfb filter in m_Items)
        {
            if (IsSameItem(item, filter))
                return true;
        }

        return false;
    }

    protected bool HasMinimumSize(cfb item)
    {
        return item.apgk().eugp() >= GetCapacity();
    }
}
