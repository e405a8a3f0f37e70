/*
 * Decodes one row of run-length codes into a cursor. Each step peeks up to 13 bits (12 when the
 * current color is 0), looks the code up in a color-specific table and skips the bits the code
 * used. Run lengths are then added until the row width is reached or an EOL token appears. Make-up
 * codes build up in pendingRun and are folded into the next terminating code.
 */
using System;
using Aspose.PSD;

internal abstract class CcittRowDecoder : RowDecoderBase
{
	private readonly int rowWidth;

	private int pendingRun;

	private int rowPosition;

	protected CcittRowDecoder(int rowWidth, TiffStripReader reader, IRangeSetter setter, LoadOptions options, Rectangle bounds) : base(reader, setter, options, bounds)
	{
		this.rowWidth = rowWidth;
	}

	protected void DecodeRows2()
	{
		if (this.GetCursor().ocs())
		{
			this.rowPosition = 0;
		}
		ParserState state;
		bool proceed = true;
		bool completed = true;
		int color = this.GetCursor().ocs();
		while (this.rowPosition < this.rowWidth && proceed)
		{
			int bitCount = 13;
			int[] table = CodeTables.agdl();
			if (color == 0)
			{
				table = CodeTables.agdm();
				bitCount = 12;
			}
			// On a read error, recovery runs and the row counts as consumed with completed false,
			// so no padding run is written afterwards.
			RecoveryInfo info = this.abob.ReadBits(bitCount, true);
			if (info.Handler == DecodeStatus.Error)
			{
				this.Recover(info.Label);
				this.rowPosition = this.rowWidth;
				completed = false;
				break;
			}
			if (info.Handler == DecodeStatus.Success)
			{
				state = ParserState.FromArray(table, info.Count);
			}
			else
			{
				state = ParserState.Create();
			}
			this.abob.SkipBits((int)state.GetFlags());
			switch (state.GetToken())
			{
				case TokenKind.TermW:
				case TokenKind.TermB:
				{
					// A terminating code finishes a run. For example, pending 64 plus terminating
					// 5 gives 69 pixels, which go to the cursor before it advances and the color
					// is read again.
					int run = this.pendingRun + state.GetPosition();
					this.rowPosition += run;
					this.pendingRun = 0;
					this.GetCursor().SetValue(run);
					this.GetCursor().oct();
					color = this.GetCursor().ocs();
					break;
				}
				case TokenKind.MakeUpW:
				case TokenKind.MakeUpB:
				case TokenKind.MakeUp:
					this.pendingRun += state.GetPosition();
					break;
				case TokenKind.EOL:
					proceed = false;
					break;
			}
		}
		if (completed)
		{
			// A row that stopped early on EOL is padded with one last run covering the remaining
			// width.
			int remaining = this.rowWidth - this.rowPosition;
			if (remaining > 0)
			{
				this.GetCursor().SetValue(remaining);
			}
		}
	}
}
