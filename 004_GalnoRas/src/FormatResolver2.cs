/*
 * Picks a metadata loader for a stream and returns the package it loads, or null. An explicit
 * format in the load options decides alone. Otherwise, for a FileStream, the file extension is
 * looked up and its loader is tried first. Then every loader in the static list is tried in order.
 * The first non-null package is returned, so list order sets priority when several loaders accept
 * the same data.
 */
using GalnoRas.Metadata.Common;
using System.Collections.Generic;
using System.IO;

internal sealed class FormatResolver2 {
    // Order is important
    private static readonly List<MetadataPackageLoader> loaders = new List<MetadataPackageLoader> {
        new PsdPackageLoader(),
        new GifMetadataLoader(),
        new JpegFormatProvider(),
        new Jpeg2000FormatDetector(),
        new PngFormatHandler(),
        new TiffPackageLoader(),
        new BmpMetadataLoader(),
        new DicomMetadataLoader(),
        new WebPMetadataLoader(),
        new DjVuMetadataLoader(),
        new WmfMetadataLoader(),
        new EmfPackageLoader(),
        new WavMetadataLoader(),
        new AviMetadataLoader(),
        new MovMetadataLoader(),
        new nkf(),
        new FlvMetadataReader(),
        new MatroskaMetadataLoader(),
        new MetadataPackageFactory(),
        new EpubRootPackageLoader(),
        new OpenTypeFormatHandler(),
        new ofg(),
        new TorrentPackageLoader(),
        new PdfMetadataReader(),
        new WordProcessingMetadataLoader(),
        new SpreadsheetLoader2(),
        new PresentationPackageLoader(),
        new NoteMetadataLoader(),
        new coc(),
        new DiagramMetadataLoader(),
        new ProjectManagementPackageLoader(),
        new DwgPackageLoader(),
        new gzt(),
        new dnj(),
        new EmlMetadataHandler(),
        new Mp3MetadataHandler(),
        new jnm(),
        new Cr2PackageLoader(),
        new phy(),
        new RarMetadataHandler(),
        new TarMetadataLoader(),
        new gqi(),
        new DaeFormatLoader(),
        new FbxMetadataLoader(),
        new jdb(),
        new GisPackageFactory(),
        new MetadataFormatHandler()
    };
    private readonly Stream stream;
    private readonly GalnoRas.Metadata.Options.LoadOptions loadOptions;
    private readonly string extension;
    internal FormatResolver2(Stream stream, GalnoRas.Metadata.Options.LoadOptions loadOptions) {
        this.stream = stream;
        this.loadOptions = loadOptions;
        // Only a FileStream has a file name, so any other stream leaves extension null and skips
        // the extension step.
        if (stream is FileStream fileStream) {
            extension = Path.GetExtension(fileStream.Name);
        }
    }
    public RootMetadataPackage Resolve() {
        // An explicit format is final: if no loader matches, or the matched loader returns null,
        // the result is null and no other loader is tried.
        if (loadOptions != null && loadOptions.FileFormat != FileFormat.Unknown) {
            var handler = FindLoader(loadOptions.FileFormat);
            if (handler == null) {
                return null;
            }
            return handler.Load(stream, loadOptions);
        }
        if (extension != null) {
            var format = FileFormatLookup.GetFileFormat(extension);
            // An unknown extension, a missing loader or a null package falls through to the full
            // scan, which tries that same loader again at its place in the list.
            if (format != FileFormat.Unknown) {
                var handler = FindLoader(format);
                var package = handler?.Load(stream, loadOptions);
                if (package != null) {
                    return package;
                }
            }
        }
        // The same stream object goes to each loader in turn, and this method does not reset its
        // position between attempts.
        foreach (var handler in loaders) {
            var package = handler.Load(stream, loadOptions);
            if (package != null) {
                return package;
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the first loader whose GetFileFormat equals the format, or null when none does.
    /// </summary>
    private MetadataPackageLoader FindLoader(FileFormat format) {
        foreach (var loader in loaders) {
            if (loader.GetFileFormat() != format) {
                continue;
            }
            return loader;
        }
        return null;
    }
}
