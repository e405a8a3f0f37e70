/*
 * Decodes rows by switching between a CcittDecoder and the base class's DecodeRows2 path, looping
 * while the cursor is set. At marked points DecodeRows takes a new reference line, then reads a
 * run length and a one-bit flag that selects raw or coded decoding for the rows that follow.
 * SetCursor forwards to the decoder so that both read through the same cursor.
 */
namespace Aspose.PSD
{
	internal sealed class ImageDataReader3 : CcittRowDecoder
	{
		private readonly CcittDecoder decoder;

		private bool rawMode;

		private int[] referenceLine;

		public ImageDataReader3(int width, TiffStripReader reader, IRangeSetter cursor, LoadOptions loadOptions, Rectangle bounds)
			: base(width, reader, cursor, loadOptions, bounds)
		{
			decoder = new CcittDecoder(cursor, width, reader, loadOptions);
		}

		public override void SetCursor(IRangeSetter cursor)
		{
			base.SetCursor(cursor);
			decoder.SetCursor(cursor);
		}

		protected sealed override void DecodeRows()
		{
			while (GetCursor().IsSet())
			{
				if (GetCursor().oct())
				{
					referenceLine = GetCursor().oct();
					GetCursor().ocs();
					// A skip code read right after a new reference line drops that line, so the
					// next coded row gets null as its reference.
					if (TryReadSkipCode())
					{
						referenceLine = null;
					}
				}
				if (GetCursor().ocs())
				{
					ParseResult result = RowDecoderBase.ReadRunLength(abob);
					// On a failed read, Recover receives the failure and the loop restarts without
					// decoding a row.
					if (!result.Success)
					{
						Recover(result.abke);
						continue;
					}
					RecoveryInfo info = abob.ReadBits(1, true);
					if (info.Handler != 0)
					{
						Recover(info.Label);
						continue;
					}
					// A nonzero flag bit means raw rows through DecodeRows2. A zero bit means
					// coded rows, which are handed the current reference line.
					rawMode = info.Count != 0;
					abob.SkipBits(1);
					if (!rawMode)
					{
						decoder.SetChangingElements(referenceLine);
					}
				}
				if (rawMode)
				{
					DecodeRows2();
				}
				else
				{
					decoder.DecodeRow();
				}
			}
		}
	}
}
