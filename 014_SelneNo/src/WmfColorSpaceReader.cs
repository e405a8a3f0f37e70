/*
 * Reads a WMF logical color space record: the signature, version, type, intent, endpoints, three
 * gamma values and then a file name. The record start is taken as eight bytes before the reader's
 * current position.
 */
using System.IO;
using System.Text;
using SelneNo.FileFormats.Wmf.Objects;
using SelneNo.FileFormats.Wmf.Consts;

internal sealed class WmfColorSpaceReader
{
    public static WmfLogColorSpaceW ReadColorSpace(BinaryReader a)
    {
        // Save the start position of object.
        long startPosition = a.BaseStream.Position - 8;

        // Create the log color space object record.
        var logColorSpace = new WmfLogColorSpaceW();

        // Read the signature
        logColorSpace.Signature = a.ReadInt32();

        // Read the LogicalColorSpaceW
        logColorSpace.Version = a.ReadInt32();
        // These casts do no range check, so an unknown number is kept as an undefined enum value.
        logColorSpace.ColorSpaceType = (WmfLogicalColorSpaceEnum)a.ReadInt32();
        logColorSpace.Intent = (WmfGamutMappingIntent)a.ReadInt32();
        logColorSpace.Endpoints = WmfColorSpaceIo.ReadCiePelviliaTriple(a);
        logColorSpace.GammaRed = a.ReadInt32();
        logColorSpace.GammaGreen = a.ReadInt32();
        logColorSpace.GammaBlue = a.ReadInt32();
        int fileNameLength = (int)(a.BaseStream.Position - startPosition);
        if (fileNameLength > 0)
        {
            // Read the Filename
            byte[] fileRawData = a.ReadBytes(fileNameLength);
            // Encoding.Unicode reads the bytes as UTF-16 little-endian, with two bytes per
            // character.
            logColorSpace.Filename = Encoding.Unicode.GetString(fileRawData);
        }

        return logColorSpace;
    }
}
