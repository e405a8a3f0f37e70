/*
 * Holds an ordered list of Hw elements, which callers add with v (append) or c (insert at a
 * position), read through an indexer typed as VCx, count with t and enumerate. ZViFv builds a new
 * UCx from each element run through zw.d, in order.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ZenbeMex
{
	internal sealed class UCx : ZV, IEnumerable<Hw>
	{
		public UCx()
		{
		}

		internal void v(Hw d)
		{
			items.Add(d);
		}

		internal void c(int d, Hw v)
		{
			items.Insert(d, v);
		}

		[IndexerName("d")]
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal VCx this[int d]
		{
			get
			{
				// The cast throws InvalidCastException when the stored element is not a VCx.
				return (VCx)items[d];
			}

			set
			{
				items[d] = value;
			}
		}

		[SpecialName]
		public bool ZViFd()
		{
			return false;
		}

		public override int GetHashCode()
		{
			int num = 0;
			foreach (object current in items)
			{
				if (current != null)
				{
					// Multiplication binds before XOR, and null elements are skipped without
					// changing num, so element hashes 5 then 7 give 5*397^7 = 1990.
					num = num * 397 ^ current.GetHashCode();
				}
			}
			return num;
		}

		public IEnumerator<Hw> GetEnumerator()
		{
			return items.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		internal int t()
		{
			return items.Count;
		}

		public ZV ZViFv()
		{
			UCx uCx = new UCx();
			for (int i = 0; i < items.Count; i++)
			{
				uCx.v(zw.d(this[i]));
			}
			return uCx;
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly System.Collections.Generic.List<Hw> items = new System.Collections.Generic.List<Hw>();
	}
}
