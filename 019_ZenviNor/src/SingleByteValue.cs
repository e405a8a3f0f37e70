/// <summary>
/// Style node tied to Darken blend mode, reading its payload's first byte.
/// </summary>
internal sealed class SingleByteValue : StyleNodeBase
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override BlendMode GetPropertyValue()
	{
		return BlendMode.Darken;
	}

	internal byte ReadFirstByte()
	{
		return GetPayload()[0];
	}
}
