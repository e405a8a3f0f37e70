/*
 * A content control whose GetSdtType override reports the Citation type unconditionally.
 */
using System.Runtime.CompilerServices;
using ZenbeMex.Markup;

internal sealed class CitationControl : ControlBase
{
	[SpecialName]
	internal override SdtType GetSdtType()
	{
		return SdtType.Citation;
	}
}
