/*
 * Wraps an ElementSet of three to seven items and unpacks it by position into typed fields,
 * recognising optional members by their runtime type. Cast and CreateFrom turn an object or a
 * Source into an instance. GetItems and the nested enumerable convert each element of Items into a
 * TwoArgumentSpec on demand. GetIdentity returns the original sequence.
 */
using System;
using System.Collections;
using System.Diagnostics;

internal sealed class ShapeResult : SerializableBase
{
	internal ElementSet Source;

	internal Header Number;

	internal Algorithm Kind;

	internal AlternateKey Mode;

	internal PaintSource Primary;

	internal PaintSource Secondary;

	internal ElementSet Items;

	internal AlertData Extra;

	internal ShapeResult(ElementSet sequence)
	{
		if (sequence.Count() < 3 || sequence.Count() > 7)
		{
			throw new ArgumentException(StringPool.Lookup(-188232360) + sequence.Count());
		}
		// A moving index reads an optional leading Header, then three required items, then
		// optional Secondary, Items and Extra. For example, three items with no Header yield
		// Number 0 with Secondary, Items and Extra all null.
		int index = 0;
		Source = sequence;
		if (sequence[index] is Header)
		{
			Number = Header.GetInstance(sequence[index++]);
		}
		else
		{
			Number = new Header(0);
		}
		Kind = Algorithm.CreateFromObject(sequence[index++]);
		Mode = AlternateKey.noh(sequence[index++]);
		Primary = PaintSource.FromObject(sequence[index++]);
		if (index < sequence.Count() && (sequence[index] is PaintValue || sequence[index] is IsoDateTimeValue || sequence[index] is PaintSource))
		{
			Secondary = PaintSource.FromObject(sequence[index++]);
		}
		// Any remaining non-Source item becomes Items, so only a Source that follows it can become
		// Extra.
		if (index < sequence.Count() && !(sequence[index] is Source))
		{
			Items = ElementSet.FromObject(sequence[index++]);
		}
		if (index < sequence.Count() && sequence[index] is Source)
		{
			Extra = AlertData.bpad(sequence[index]);
		}
	}

	public static ShapeResult CreateFrom(Source source, bool parse)
	{
		return Cast(ElementSet.FromAsn1Object(source, parse));
	}

	public static ShapeResult Cast(object value)
	{
		ShapeResult result = value as ShapeResult;
		// Null returns null and an existing ShapeResult is returned unchanged. An ElementSet is
		// parsed through the constructor, and anything else throws ArgumentException.
		if (value != null && result == null)
		{
			if (value is ElementSet)
			{
				return new ShapeResult((ElementSet)value);
			}
			throw new ArgumentException(StringPool.Lookup(-188233160) + StreamUtil.GetTypeName(value), StringPool.Lookup(-188303208));
		}
		return result;
	}

	public int GetCount()
	{
		// The stored number is offset by one, so the default Header(0) gives 1.
		return Number.IntValue() + 1;
	}

	public Header GetNumber()
	{
		return Number;
	}

	public Algorithm GetKind()
	{
		return Kind;
	}

	public AlternateKey GetMode()
	{
		return Mode;
	}

	public PaintSource GetPrimary()
	{
		return Primary;
	}

	public PaintSource GetSecondary()
	{
		return Secondary;
	}

	public TwoArgumentSpec[] GetItems()
	{
		if (Items == null)
		{
			return new TwoArgumentSpec[0];
		}
		// Every call builds a new array of new TwoArgumentSpec objects.
		TwoArgumentSpec[] array = new TwoArgumentSpec[Items.Count()];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = new TwoArgumentSpec(ElementSet.FromObject(Items[i]));
		}
		return array;
	}

	public IEnumerable GetEnumerable()
	{
		if (Items == null)
		{
			return edf.arjf;
		}
		return new ItemsEnumerable(Items);
	}

	public AlertData GetExtra()
	{
		return Extra;
	}

	public override Asn1Object GetIdentity()
	{
		return Source;
	}

	private sealed class ItemsEnumerable : IEnumerable
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly IEnumerable items;

		internal ItemsEnumerable(IEnumerable items)
		{
			this.items = items;
		}

		public IEnumerator GetEnumerator()
		{
			return new WrappingEnumerator(items.GetEnumerator());
		}

		internal sealed class WrappingEnumerator : IEnumerator
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private readonly IEnumerator inner;

			internal WrappingEnumerator(IEnumerator inner)
			{
				this.inner = inner;
			}

			public bool MoveNext()
			{
				return inner.MoveNext();
			}

			public void Reset()
			{
				inner.Reset();
			}

			public object Current
			{
				get
				{
					// Each read of Current builds a new TwoArgumentSpec, so repeated reads at the
					// same position return distinct objects.
					return new TwoArgumentSpec(ElementSet.FromObject(inner.Current));
				}
			}
		}
	}
}
