/*
 * Maps a 16-bit TIFF tag id to its data type.
 */
using System;
using Aspose.PSD.FileFormats.Tiff;

internal interface ITiffTypeResolver {
    TiffDataType GetDataType(UInt16 tagId);
}
