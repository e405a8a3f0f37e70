/*
 * Rejects every thumbnail request: GenerateThumbnails throws FileTypeNotSupportedException naming
 * the options' payload, and never reads the stream.
 */
using System.Collections.Generic;
using GalnoRas.Merger.Exceptions;
using System.IO;

internal sealed class ImageMergeHandler : IEntryReader
{
  public List<ImageResult> GenerateThumbnails(Stream stream, RenderOptions3 options)
  {
    throw new FileTypeNotSupportedException(string.Format("Requested image operation for '{0}' document type is not supported", (object) options.GetPayload()));
  }
}
