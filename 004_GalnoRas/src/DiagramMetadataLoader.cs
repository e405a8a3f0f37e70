/*
 * Metadata loader for diagram files. It detects the stream's format and builds a package only for
 * Vdx, Vsd, Vss, Vsdx and Vst input. Any other result, including a detection failure, yields null
 * so the caller can treat the stream as unsupported.
 */
using aspose = Aspose.Diagram;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Document;
using GalnoRas.Metadata.Options;
using GalnoRas.Metadata.Tagging;
using System.IO;

internal sealed class DiagramMetadataLoader : MetadataPackageLoader
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override FileFormat GetFileFormat()
    {
        return FileFormat.Diagram;
    }

    protected override RootMetadataPackage LoadPackage(Stream a, LoadOptions b)
    {
        aspose.FileFormatInfo info;
        try
        {
            info = aspose.FileFormatUtil.DetectFileFormat(a);
        }
        catch
        {
            return null;
        }
        if (info != null && (info.FileFormatType == aspose.FileFormatType.Vdx || info.FileFormatType == aspose.FileFormatType.Vsd ||
            info.FileFormatType == aspose.FileFormatType.Vss || info.FileFormatType == aspose.FileFormatType.Vsdx || info.FileFormatType == aspose.FileFormatType.Vst))
        {
            var holder = new LoadFormatHolder(info.LoadFormat);
            var mapper = new DiagramFormatMapper(holder);
            // Even for an accepted file type, a mapped diagram format of 0 is rejected and falls
            // through to null.
            if (mapper.GetDiagramFormat() != 0)
                return new DiagramRootPackage(a, holder);
        }
        return null;
    }
}
