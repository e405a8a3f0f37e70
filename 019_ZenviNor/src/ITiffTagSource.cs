/*
 * Returns a list of TIFF tags.
 */
using System.Collections.Generic;

using ZenviNor.FileFormats.Tiff.Enums;

internal interface ITiffTagSource {

	IList<TiffTags> GetTags();
}
