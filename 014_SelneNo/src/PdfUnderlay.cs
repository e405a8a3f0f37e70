/*
 * CAD entity whose constructor sets its type to PDFUNDERLAY.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

[Label]
internal sealed class PdfUnderlay : CadEntity2
{
    public PdfUnderlay() : base()
		{
			base.SetEntityType(CadEntityTypeName.PDFUNDERLAY);
		}
    }
