/// <summary>
/// Writes the handle, truncated to 16 bits, then the layer byte; the three flags are not written.
/// </summary>
internal class CommandWriter : BinaryWriterAdapter
{
	public override void OnRangeChanged(int handle, byte layerId, bool writeColor, bool hasMaterial, bool hasVisualStyle)
	{
		CadObjectWriter writer = GetTarget();
		writer.WriteShort((short)handle);

		GetTarget().WriteByte(layerId);
	}
}
