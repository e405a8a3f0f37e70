/*
 * Style node reporting the CloseBrace kind; ReadByte returns the first payload byte.
 */
using System.Runtime.CompilerServices;

internal sealed class TokenKindProvider : StyleNodeBase
{
	[SpecialName]
	internal override BlendMode GetPropertyValue()
	{
		return BlendMode.CloseBrace;
	}

	internal byte ReadByte()
	{
		return GetPayload()[0];
	}
}
