/*
 * Tries to parse TIFF data types from bytes in the given byte order, filling a list passed by
 * reference.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD.FileFormats.Tiff;

internal interface ITiffTagReader {
    Boolean TryParseTags(Byte[] data, Boolean littleEndian, ref List<TiffDataType> types);
}
