/*
 * Handles short values for xFV<short> with two read/write pairs: one uses reader.tr and writer.q,
 * the other reader.nr and writer.k. The option-driven pair chooses between these by token kind and
 * EFU bits.
 */
using System;

namespace AsposeInternal
{
	internal sealed class ShortValueSerializer : xFV<short>
	{
		public ShortValueSerializer()
		{
			base.D(true);
		}

		public override short aFViFu(ref DFI reader, Type type, GFN context)
		{
			return reader.tr();
		}

		public override void aFViFK(hFI writer, short value, GFN context)
		{
			writer.q(value);
		}

		internal override short aFViFe(ref DFI reader, Type type, GFN context)
		{
			return reader.nr();
		}

		internal override void aFViFV(hFI writer, short value, GFN context, bool flag)
		{
			writer.k(value);
		}

		internal override short aFViFX(ref DFI reader, EFU options, GFN context)
		{
			// Example: a String token with EFU.create set reads through nr; any other case reads
			// through tr.
			if (reader.M3() == BFV.String && (EFU.create & options) != (EFU)0)
			{
				return reader.nr();
			}
			return reader.tr();
		}

		internal override void aFViFF(hFI writer, short value, EFU options)
		{
			// With the EFU.flags bit set, writes through C instead of q.
			if ((EFU.flags & options) != (EFU)0)
			{
				writer.C(value);
				return;
			}
			writer.q(value);
		}

		internal override sFV QFViFe3(EFU options)
		{
			return xFV<short>.d(fFV.b4, options, false);
		}
	}
}
