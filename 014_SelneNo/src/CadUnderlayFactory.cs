/*
 * Creates a new, empty underlay entity whose concrete class is chosen by the entity type name
 * given at construction, and returns a fresh instance on each GetPage call.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;
using System;

[Label]
internal sealed class CadUnderlayFactory : IPageProvider
{
    private CadEntityTypeName typeName;

    public CadUnderlayFactory(CadEntityTypeName name)
    {
        typeName = name;
    }

    public CadEntity5 GetPage()
    {
        switch (this.typeName)
        {
            case CadEntityTypeName.DGNUNDERLAY:
                return new DgnUnderlayEntity();
            case CadEntityTypeName.DWFUNDERLAY:
                return new DwfUnderlayEntity();
            case CadEntityTypeName.PDFUNDERLAY:
                return new PdfUnderlay();
        }
        // Any type name other than the DGN, DWF and PDF underlay values ends here, so the factory
        // is only usable for those three names.
        throw new ArgumentOutOfRangeException();
    }
}
