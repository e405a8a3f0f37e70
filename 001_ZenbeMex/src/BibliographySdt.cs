/*
 * Control whose structured-document-tag type is always Bibliography.
 */
using ZenbeMex.Markup;

internal sealed class BibliographySdt : ControlBase
{
	internal override SdtType GetSdtType()
	{
		return SdtType.Bibliography;
	}
}
