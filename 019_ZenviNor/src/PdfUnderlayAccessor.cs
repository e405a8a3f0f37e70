/*
 * Exposes the base underlay cast to CadPdfUnderlay, and any other type fails the cast.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class PdfUnderlayAccessor : CadUnderlayObject
{
	public CadPdfUnderlay GetPdfUnderlay()
	{
		return (CadPdfUnderlay)(object)base.underlay;
	}
}
