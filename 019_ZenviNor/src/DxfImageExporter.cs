/*
 * Writes images out as DXF drawings. When the image is already an EldeTix and Convert mode is
 * requested, it is saved directly; otherwise the rasterizer base runs the page step here, which
 * converts the source into an EldeTix and saves that. The page step detects the source format from
 * the image's data stream and passes mesh and structured flags to the builder. CalculateSize
 * produces the page size in inches, matching GetUnitType, from either explicit page sizing or the
 * rasterizer's page extents.
 */
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.ImageOptions;

internal sealed class DxfImageExporter : RasterizerBase<DxfOptions>
{
    protected override bool TryRasterizePage(Image image, ImageOptionsBase optionsBase, Stream stream, ToleranceValue tolerance)
    {
        DxfImageBuilder builder = new DxfImageBuilder(new ToleranceValue[1] { tolerance });
        DxfOptions dxfOptions = (DxfOptions)optionsBase;
        // Rewind first so that format detection reads the stream from its start.
        image.DataStreamContainer.SeekBegin();
        FileFormat fileFormat = Image.GetFileFormat(image.DataStreamContainer.Stream);
        bool isMeshFormat = IsMeshFormat(fileFormat);
        bool convertToMesh;
        if (!dxfOptions.TryConvertToMesh)
        {
            convertToMesh = false;
        }
        else
        {
            convertToMesh = EldeTixHelpers.IsEldeTixType(image);
        }

        bool isStructuredFormat = IsStructuredFormat(fileFormat);
        EldeTix eldeTix = builder.ConvertToEldeTix(dxfOptions, isMeshFormat, convertToMesh, isStructuredFormat);
        SaveAsDxf(eldeTix, stream, dxfOptions);
        return false;
    }

    private bool IsMeshFormat(FileFormat fileFormat)
    {
        if (fileFormat == FileFormat.STL || fileFormat == FileFormat.OBJ)
        {
            return true;
        }

        // Unsigned wrap: subtracting 65616 and comparing to 1 is true only for codes 65616 and
        // 65617, because smaller codes wrap to huge values.
        return (ulong)((long)fileFormat - 65616L) <= 1ul;
    }

    private bool IsStructuredFormat(FileFormat fileFormat)
    {
        // Above 65607, every format counts as structured except FBX and the codes 65616 and 65617;
        // at or below 65607, every format except STL and OBJ does.
        if ((ulong)fileFormat > 65607ul)
        {
            return fileFormat != FileFormat.FBX && (ulong)((long)fileFormat - 65616L) > 1ul;
        }

        return fileFormat != FileFormat.STL && fileFormat != FileFormat.OBJ;
    }

    public override void Export(Image image, Stream stream, ImageOptionsBase optionsBase, Rectangle boundaries)
    {
        if (image is EldeTix && optionsBase is DxfOptions && ((DxfOptions)optionsBase).OutputMode == CadOutputMode.Convert)
        {
            SaveAsDxf((EldeTix)image, stream, (DxfOptions)optionsBase);
        }
        else
        {
            base.Export(image, stream, optionsBase, boundaries);
        }
    }

    private void SaveAsDxf(EldeTix eldeTix, Stream stream, DxfOptions dxfOptions)
    {
        RasterizationQualityValue objectsPrecision = ((CadRasterizationOptions)dxfOptions.VectorRasterizationOptions).Quality.ObjectsPrecision;
        CadFileWriter writer = new CadFileWriter(stream, eldeTix, objectsPrecision, dxfOptions.DxfFileFormat, dxfOptions.PrettyFormatting, CodePages.Default);
        writer.Close();
    }

    public override ZenviNor.SizeF CalculateSize(PageSizingOptions pageSizing, Image image, CadRasterizationOptions rasterizationOptions, ImageOptionsBase optionsBase, int pageIndex, IRasterizer rasterizer, ZenviNor.SizeF size)
    {
        double height = 0.0;
        double width = 0.0;
        double depth = 0.0;
        ZenviNor.SizeF result = new ZenviNor.SizeF((float)(pageSizing.Width ?? 0.0), (float)(pageSizing.Height ?? 0.0), (float)(pageSizing.Depth ?? 0.0));
        UnitType unitType = image.UnitType;
        if (unitType == UnitType.Unitless)
        {
            unitType = image.UnitlessDefaultUnitType;
        }

        UnitType objectUnitType = pageSizing.OverrideSourceUnitType ?? UnitType.Unitless;
        double scaledHeight = height;
        double scaledWidth = width;
        double scaledDepth = depth;
        // Nullable comparison: a null width or height is not equal to 0.0, so only an explicit
        // zero blocks this branch. For example, Width 8 with Height 0 sets PageSize only when
        // layout page sizes exist.
        if (!(pageSizing.Height == 0.0 || pageSizing.Width == 0.0) || rasterizationOptions.LayoutPageSizes.Count != 0)
        {
            rasterizationOptions.PageSize = result;
        }

        // Both dimensions must be given and positive, since a null compares false. Depth falls
        // back to 1.0 when absent, and the values stay unconverted if no override unit is set.
        if (pageSizing.Width > 0.0 && pageSizing.Height > 0.0)
        {
            height = pageSizing.Height ?? 1.0;
            width = pageSizing.Width ?? 1.0;
            depth = pageSizing.Depth ?? 1.0;
            if (objectUnitType != UnitType.Unitless)
            {
                double factor = UnitConverter4.GetConversionFactor(objectUnitType, UnitType.Inch);
                scaledHeight = height * factor * 1.0;
                scaledWidth = width * factor * 1.0;
                scaledDepth = depth * factor * 1.0;
            }
            else
            {
                scaledHeight = height;
                scaledWidth = width;
                scaledDepth = depth;
            }
        }
        else
        {
            // Otherwise the page extents come from the rasterizer. They are converted to inches
            // with the override unit if one is set, else with the image unit, where Unitless was
            // already replaced by the image's default.
            Vector3D2 extents = rasterizer.__nbe07f9acff90522009fa54ab(pageIndex, optionsBase);
            height = extents.GetY();
            width = extents.GetX();
            depth = extents.GetZ();
            if (unitType != UnitType.Unitless || objectUnitType != UnitType.Unitless)
            {
                if (objectUnitType != UnitType.Unitless)
                {
                    unitType = objectUnitType;
                }

                double factor = UnitConverter4.GetConversionFactor(unitType, UnitType.Inch);
                scaledHeight = height * factor * 1.0;
                scaledWidth = width * factor * 1.0;
                scaledDepth = depth * factor * 1.0;
            }
        }

        result.Height = (float)scaledHeight;
        result.Width = (float)scaledWidth;
        result.Depth = (float)scaledDepth;
        return result;
    }

    public override UnitType GetUnitType(ImageOptionsBase optionsBase)
    {
        return UnitType.Inch;
    }
}
