/*
 * Decides whether an image can be exported through DwgOptions and supplies the exporter to use,
 * with CadR2018 as its only format and two product editions. CanExport2 accepts any image in
 * Render mode and otherwise falls back to CanExport, which wants an EldeTix image in Convert mode
 * with a suitable header. Export and Export2 ignore their arguments and build a new exporter on
 * every call.
 */
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.ImageOptions;
using System;

internal sealed class CadExportHandler : IImageExporter3, ISegmentProvider, IExporter2
{
    readonly FileFormat[] supportedFormats = { FileFormat.CadR2018 };

    public CadExportHandler()
    {
    }

    public ProductEdition[] GetSegments()
    {
        return new ProductEdition[] {
            ProductEdition.Paper_to_CAD,
            ProductEdition.Core_DXF_DWG_DWT
        };
    }

    public FileFormat[] GetSupportedFormats()
    {
        return supportedFormats;
    }

    public bool CanExport2(Image image, ImageOptionsBase exportOptions)
    {
        if (exportOptions is DwgOptions && ((DwgOptions)exportOptions).OutputMode == CadOutputMode.Render)
        {
            return true;
        }

        return CanExport(image, exportOptions);
    }

    public IImageExporter Export2(Image image, ImageOptionsBase exportOptions)
    {
        return new DwgExporter2();
    }

    public bool CanExport(Image image, ImageOptionsBase exportOptions)
    {
        EldeTix dwgImage = image as EldeTix;
        bool canConvert = false;

        if (dwgImage != null)
        {
            if (exportOptions is DwgOptions && (exportOptions as DwgOptions).OutputMode == CadOutputMode.Convert)
            {
                // Conversion is refused when the header flag is None, or when it is Present with a
                // version other than AC1032; a Present AC1032 header, or any other flag value,
                // allows it.
                if (dwgImage.GetHeaderFlag() == HeaderFlag.None
                    || (dwgImage.GetHeaderFlag() == HeaderFlag.Present && dwgImage.Header.AcadVersion != CadAcadVersion.AC1032))
                    canConvert = false;
                else
                    canConvert = true;
            }
        }

        return canConvert;
    }

    public IImageExporter Export(Image image, ImageOptionsBase exportOptions)
    {
        return new DwgExporter();
    }
}
