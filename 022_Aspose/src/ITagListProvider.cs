/*
 * Returns a list of TIFF tags.
 */
using System.Collections.Generic;
using Aspose.PSD.FileFormats.Tiff.Enums;

internal interface ITagListProvider {
    IList<TiffTags> GetTags();
}
