/// <summary>
/// Style node that reads its first byte
/// </summary>
internal sealed class FirstByteReader2 : StyleNodeBase
{
	internal override BlendMode GetPropertyValue() => BlendMode.HardLight;

	/// <summary>
	/// Gets the first byte of the data
	/// </summary>
	internal byte ReadFirstByte()
	{
		// Assumes the data holds at least one byte.
		return edsc()[0];
	}
}
