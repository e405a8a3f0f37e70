/*
 * Extends IBoundsSource with mutators, so a bounds source can also be written: SetBounds takes
 * four ints and SetOffset takes three.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.Compression;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.Filters.Jbig2.Segments;
using SelneNo.FileFormats.Tiff.Filters.TiffFpx;
using SelneNo.IO;

internal interface IBoundsEditor : IBoundsSource
{
    void SetBounds(
        int p0,
        int p1,
        int p2,
        int p3);

    void SetOffset(int p0,int p1,int p2);
}
