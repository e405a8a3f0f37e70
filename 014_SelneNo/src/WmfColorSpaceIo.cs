/*
 * Reads and writes a triple of CIE XYZ endpoints as nine consecutive 32-bit integers: X, Y and Z
 * for red, then for green, then for blue. Writing uses the same order as reading, so a written
 * triple reads back with the same values. The triple takes 36 bytes.
 */
using System.IO;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfColorSpaceIo
{
    public static WmfCiePelviliaTriple ReadCiePelviliaTriple(BinaryReader reader)
    {
        WmfCiePelvilia red = default(WmfCiePelvilia);
        red.CiexyzX = reader.ReadInt32();
        red.CiexyzY = reader.ReadInt32();
        red.CiexyzZ = reader.ReadInt32();
        WmfCiePelvilia green = default(WmfCiePelvilia);
        green.CiexyzX = reader.ReadInt32();
        green.CiexyzY = reader.ReadInt32();
        green.CiexyzZ = reader.ReadInt32();
        WmfCiePelvilia blue = default(WmfCiePelvilia);
        blue.CiexyzX = reader.ReadInt32();
        blue.CiexyzY = reader.ReadInt32();
        blue.CiexyzZ = reader.ReadInt32();
        WmfCiePelviliaTriple result = default(WmfCiePelviliaTriple);
        result.CiexyzRed = red;
        result.CiexyzGreen = green;
        result.CiexyzBlue = blue;
        return result;
    }

    public static void WriteCiePelviliaTriple(BinaryWriter writer, WmfCiePelviliaTriple triple)
    {
        // One local is reused for red, green and blue in turn, each followed by its three values.
        WmfCiePelvilia ciexyzRed = triple.CiexyzRed;
        writer.Write(ciexyzRed.CiexyzX);
        writer.Write(ciexyzRed.CiexyzY);
        writer.Write(ciexyzRed.CiexyzZ);
        ciexyzRed = triple.CiexyzGreen;
        writer.Write(ciexyzRed.CiexyzX);
        writer.Write(ciexyzRed.CiexyzY);
        writer.Write(ciexyzRed.CiexyzZ);
        ciexyzRed = triple.CiexyzBlue;
        writer.Write(ciexyzRed.CiexyzX);
        writer.Write(ciexyzRed.CiexyzY);
        writer.Write(ciexyzRed.CiexyzZ);
    }
}
