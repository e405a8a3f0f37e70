/*
 * Skips 56 bytes forward, then sets the position to an Int32 read by the active writer, plus 65.
 */
using SelneNo.FileFormats.Tiff;
using SelneNo.MemoryManagement;

internal sealed class SeekingHeaderHandler : PositionedRecord
{
	public override void ApplyToTarget(NestedStreamContext root)
	{
		root.GetActiveStream().Seek(56L, System.IO.SeekOrigin.Current);
		SetPosition(root.GetActiveWriter().ReadInt32() + 65);
	}
}
