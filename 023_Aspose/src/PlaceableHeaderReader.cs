/*
 * Reads a header from a stream field by field into an IFontDescriptor wrapping the given image,
 * replacing bmpImage only when the first value maps to a known FilterKind.
 */
using System.IO;

#nullable disable

internal sealed class PlaceableHeaderReader : HeaderReaderBase
{
    #region constructors

    public PlaceableHeaderReader()
    {
    }
    #endregion

    #region methods
    internal override bool ReadBitmap(ref RecordBase4 bmpImage, Stream stmBitmap)
    {
        IFontDescriptor bmi = new IFontDescriptor(bmpImage);
        BinaryReader binRead = new BinaryReader(stmBitmap);
        uint headerSize = binRead.ReadUInt32();

        FilterKind headerSizeEnum = FilterKind.BLACKNESS;
        // On an unknown size the method returns false with bmpImage unchanged, though four bytes
        // have already been consumed.
        if (RasterOpTable.TryGetOperation(ref headerSizeEnum, headerSize))
        {
            ((BaseHeader)bmi).d(headerSizeEnum);
        }
        else
        {
            // invalid BITMAPINFOHEADER format
            return false;
        }
        bmi.d(binRead.ReadInt16());
        bmi.v(binRead.ReadInt16());
        ((BaseHeader)bmi).d(binRead.ReadInt16());
        ((BaseHeader)bmi).v(binRead.ReadInt16());

        // Under ibn() false one more Int16 is read here; under true a colour table follows
        // instead.
        if (!bmi.ibn())
        {
            bmi.c(binRead.ReadInt16());
        }
        bmi.t(binRead.ReadInt16());
        bmi.n(binRead.ReadInt16());
        ((BaseHeader)bmi).c(binRead.ReadInt16());
        ((BaseHeader)bmi).t(binRead.ReadInt16());

        if (bmi.ibn())
        {
            bmi.d(new ColorTableReader2().UUqiFd(binRead));
        }

        bmpImage = bmi;
        return true;
    }
    #endregion
}
