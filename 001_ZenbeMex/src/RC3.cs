/// <summary>
/// Shared, reusable predicates over VU9 items, each answering eC3iFd(item, flag). They test an
/// item's kind from b4() against a fixed EC3 value, the v4 condition under the caller's flag, a
/// non-null VU9iFt4() result, or membership through Gr. The non-negative variants also require
/// VU9iFB4() to be at least zero. M joins filters with OR, and T and K build match filters.
/// </summary>
internal static class RC3
{
	internal static readonly eC3 cll = new KindFilter(EC3.C3);

	internal static readonly eC3 clm = new KindFilter(EC3.C4);

	internal static readonly eC3 cln = new ConditionFilter();

	internal static readonly eC3 clo = new KindFilter(EC3.C5);

	internal static readonly eC3 clp = new NonNegativeKindFilter(EC3.C3);

	internal static readonly eC3 clq = new NonNegativeKindFilter(EC3.C4);

	internal static readonly eC3 clr = new NonNegativeConditionFilter();

	internal static readonly eC3 m = new NonNegativeKindFilter(EC3.C5);

	internal static readonly eC3 O = new KindFilter(EC3.C0);

	internal static readonly eC3 u = new KindFilter(EC3.C1);

	internal static readonly eC3 g = new KindFilter(EC3.C2);

	internal static readonly eC3 e = new ReferenceFilter();

	internal static readonly eC3 N = new KindFilter(EC3.C6);

	internal static readonly eC3 Y = new KindFilter(EC3.C9);

	internal static eC3 M(eC3[] filters)
	{
		return new AnyFilter(filters);
	}

	internal static eC3 T(VU9 item)
	{
		// Wraps the single item in a one-element array so it takes the same path as K.
		return K(new VU9[1] { item });
	}

	internal static eC3 K(VU9[] items)
	{
		// The array reference is stored as is, so later edits to the caller's array change what
		// matches.
		return new MatchFilter(items);
	}

	private sealed class KindFilter : eC3
	{
		private readonly EC3 kind;

		internal KindFilter(EC3 kind)
		{
			this.kind = kind;
		}

		/// <summary>
		/// The flag is ignored here; only the condition filters pass it on to v4.
		/// </summary>
		public bool eC3iFd(VU9 item, bool flag)
		{
			return item.b4() == kind;
		}
	}

	private sealed class MatchFilter : eC3
	{
		private readonly VU9[] items;

		internal MatchFilter(VU9[] items)
		{
			this.items = items;
		}

		public bool eC3iFd(VU9 item, bool flag)
		{
			return item.Gr(items);
		}
	}

	private sealed class NonNegativeKindFilter : eC3
	{
		private readonly EC3 kind;

		internal NonNegativeKindFilter(EC3 kind)
		{
			this.kind = kind;
		}

		public bool eC3iFd(VU9 item, bool flag)
		{
			if (item.b4() == kind)
			{
				// Kind and value must both hold: a matching item with VU9iFB4() of -0.5 is
				// rejected, while 0.0 passes, and NaN fails the comparison.
				return item.VU9iFB4() >= 0.0;
			}
			return false;
		}
	}

	private sealed class AnyFilter : eC3
	{
		private readonly eC3[] filters;

		internal AnyFilter(eC3[] filters)
		{
			this.filters = filters;
		}

		public bool eC3iFd(VU9 item, bool flag)
		{
			// Filters are checked in array order and checking stops at the first match, so an
			// empty array matches nothing.
			eC3[] array = filters;
			foreach (eC3 filter in array)
			{
				if (filter.eC3iFd(item, flag))
				{
					return true;
				}
			}
			return false;
		}
	}

	private sealed class ConditionFilter : eC3
	{
		public bool eC3iFd(VU9 item, bool flag)
		{
			return item.v4(flag);
		}
	}

	private sealed class NonNegativeConditionFilter : eC3
	{
		public bool eC3iFd(VU9 item, bool flag)
		{
			if (item.v4(flag))
			{
				return item.VU9iFB4() >= 0.0;
			}
			return false;
		}
	}

	private sealed class ReferenceFilter : eC3
	{
		public bool eC3iFd(VU9 item, bool flag)
		{
			return item.VU9iFt4() != null;
		}
	}
}
