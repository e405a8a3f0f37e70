/*
 * Serializes an on/off flag as a segment: the write step emits a fixed four-byte big-endian tag
 * and then one byte, 1 when enabled and 0 otherwise.
 */
using System.Runtime.CompilerServices;

namespace ZenviNor;

[StringValue]
internal sealed class ExtensionBlock : ContainerSegment
{
	private bool enabled;

	internal ExtensionBlock(CadName name, bool isEnabled)
		: base(name)
	{
		SetEnabled(isEnabled);
	}

	[SpecialName]
	public override int GetPayloadSize()
	{
		// This is the same constant that is written as the tag.
		return 1651470188;
	}

	public bool GetEnabled()
	{
		return enabled;
	}

	public void SetEnabled(bool value)
	{
		enabled = value;
	}

	[SpecialName]
	public override int GetRecordCount()
	{
		return GetSize() + 1;
	}

	protected override void __n73cb3aacec2c20472b9b6f77(StreamContainer container)
	{
		container.Write(BigEndianConverter.Int32ToBigEndianBytes(1651470188));
		byte value = (GetEnabled() ? ((byte)1) : ((byte)0));
		container.WriteByte(value);
	}
}
