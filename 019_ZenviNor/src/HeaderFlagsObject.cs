using ZenviNor.FileFormats.Cad.CadTables;

/// <summary>
/// Represents row table loader.
/// </summary>
internal class HeaderFlagsObject : LayerControlReader
{
	protected override void ReadHeaderFlags()
	{
		// Reads the header flag bit and discards it, only to move the position forward.
		this.ReadBit();
	}
	protected override void ClearDirtyFlag()
	{
		this.reader.WriteFlag(false);
	}
}
