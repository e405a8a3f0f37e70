/*
 * Publishes the conversion pairs for CAD file types as a static sequence. None of the three
 * pipeline hooks returns any processors.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class CadConversionTable : ConversionPipeline3
{
    /// <summary>
    /// All CAD file types are the sources and all types except ExcludedTargetTypes are the targets.
    /// The nine explicit pairs, such as Plt to Dwf, Ifc and Dxf, are passed to CreateFilteredPairs
    /// with them, and that method decides how they filter the result.
    /// </summary>
    public static readonly IEnumerable<ConversionPair> Conversions =
        ConversionPair.CreateFilteredPairs(FileType.GetAll<CadFileType>(), FileType.CreateExcludingEnumerable<CadFileType>(CadFileType.ExcludedTargetTypes),
            new[]
            {
                new KeyValuePair<FileType, FileType>(CadFileType.Cf2, CadFileType.Dwf),
                new KeyValuePair<FileType, FileType>(CadFileType.Dwf, CadFileType.Dwf),
                new KeyValuePair<FileType, FileType>(CadFileType.Dwfx, CadFileType.Dwf),
                new KeyValuePair<FileType, FileType>(CadFileType.Dxf, CadFileType.Dwf),
                new KeyValuePair<FileType, FileType>(CadFileType.Ifc, CadFileType.Dwf),
                new KeyValuePair<FileType, FileType>(CadFileType.Igs, CadFileType.Dwf),
                new KeyValuePair<FileType, FileType>(CadFileType.Plt, CadFileType.Dwf),
                new KeyValuePair<FileType, FileType>(CadFileType.Plt, CadFileType.Ifc),
                new KeyValuePair<FileType, FileType>(CadFileType.Plt, CadFileType.Dxf)
            });

    /// <summary>
    /// yield break returns an empty sequence rather than null, so callers can enumerate without a
    /// null check. The same holds for the next two hooks.
    /// </summary>
    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetAdditional()
    {
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        yield break;
    }
}
