/*
 * Skips seven bytes of the active stream, then sets the position to the next Int32 read plus 16.
 */
using SelneNo.FileFormats.Djvu;

internal sealed class ChunkSkipper : PositionedRecord {
	public override void ApplyToTarget(NestedStreamContext context) {
		context.GetActiveStream().Seek(7L, global::System.IO.SeekOrigin.Current);
		SetPosition(context.GetActiveWriter().ReadInt32() + 16);
	}
}
