/*
 * Header source that creates a PSD raster loader from a container offset, a header, a palette, two
 * stream sources and load options.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.Sources;

internal interface ILoaderFactory : IHeaderSource {
    IPsdRasterLoader CreateLoader(StreamContainer container, Int64 offset, PsdHeader2 header, IColorPalette palette, StreamSource firstSource, StreamSource secondSource, LoadOptions loadOptions);
}
