/*
 * Wraps parameters and an optional key. The factories accept an existing instance, anything NCX.v
 * turns into a sequence, or a UCX source read through NCX.c or NCX.t.
 */
namespace ZenbeMex
{
	sealed class yFr
		: pFr
	{
		public yFr(mF3 parameters)
			: base(parameters)
		{
		}

		public yFr(mF3 parameters, WC9 key)
			: base(parameters, key)
		{
		}

		/// <summary>
		/// Element 0 is cast to mF3 and element 1 becomes the key, so the sequence needs at least
		/// two entries.
		/// </summary>
		internal yFr(NCX sequence)
			: this((mF3)(object)sequence[0], sequence[1])
		{
		}

		/// <summary>
		/// Null gives null, and an existing yFr is returned without re-parsing.
		/// </summary>
		public static yFr d(object value)
		{
			if (value == null)
			{
				return null;
			}
			yFr result = value as yFr;
			if (result != null)
			{
				return result;
			}
			return new yFr(NCX.v(value));
		}

		public static yFr v(UCX source, bool isExplicit)
		{
			return new yFr(NCX.c(source, isExplicit));
		}

		public static yFr c(UCX source, bool isExplicit)
		{
			return new yFr(NCX.t(source, isExplicit));
		}

		public GC9 t()
		{
			return this.pFriFm().hC9iFd();
		}

		public override GC9 hC9iFd()
		{
			return new kCX((WC9)this.pFriFb(), this.pFriFm());
		}
	}
}
