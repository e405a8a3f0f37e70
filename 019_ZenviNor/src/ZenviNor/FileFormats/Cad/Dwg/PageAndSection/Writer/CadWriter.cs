/*
 * Builds a CAD writer for an output stream. AddWriter fills a format-to-type map, and CreateWriter
 * picks DXF or DWG from a file extension and constructs the mapped type by reflection. The static
 * constructor runs registration before any lookup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.ImageOptions;

namespace ZenviNor.FileFormats.Cad.Dwg.PageAndSection.Writer
{
    /// <summary>
    /// Provides method(s) to write EldeTix to supplied stream
    /// </summary>
    [ComVisible(false)]
    public static class CadWriter
    {
        static CadWriter()
        {
            WriterRegistry.Register(WriterRegistryScope.Writers);
        }

        private static readonly Dictionary<WriterFileFormat, Type> writers = new Dictionary<WriterFileFormat, Type>();

        internal static ICadWriter CreateWriter(Stream stream, StreamContainer container, EldeTix image, CodePages codePage, string fileName)
        {
            if (!(stream is StreamWrapper wrapper))
            {
                // Any stream that is not a StreamWrapper, including null, ends here.
                throw new NullReferenceException();
            }

            // Uses the wrapped file's own name when there is one, otherwise the supplied fileName.
            WriterFileFormat format = wrapper.GetSourceStream() is System.IO.FileStream fileStream
                ? GetCadFormatByFileName(fileStream.Name)
                : GetCadFormatByFileName(fileName);

            return CreateWriter(format, stream, container, image, codePage);
        }

        private static WriterFileFormat GetCadFormatByFileName(string fileName)
        {
            string extension = Path.GetExtension(fileName) ?? string.Empty;
            // The check ignores case, so ".DXF" gives Dxf; any other or missing extension, such as
            // "a.txt", gives Dwg.
            return extension.ToLowerInvariant() == ".dxf" ? WriterFileFormat.Dxf : WriterFileFormat.Dwg;
        }

        private static ICadWriter CreateWriter(WriterFileFormat format, Stream stream, StreamContainer container,
            EldeTix image, CodePages codePage)
        {
            // If no type was registered for the format, writers[format] throws
            // KeyNotFoundException.
            return format switch
            {
                WriterFileFormat.Dxf => (ICadWriter)Activator.CreateInstance(writers[format], stream, image,
                    RasterizationQualityValue.Medium, CadFileFormat.Ascii, codePage),
                WriterFileFormat.Dwg => (ICadWriter)Activator.CreateInstance(writers[format], stream, container, image),
                _ => null
            };
        }

        internal static void AddWriter(Type writer, string cadFileFormat)
        {
            // Parsing ignores case, so "dxf" maps to Dxf; registering the same format twice throws
            // ArgumentException.
            writers.Add((WriterFileFormat)Enum.Parse(typeof(WriterFileFormat), cadFileFormat, true), writer);
        }
    }
}
