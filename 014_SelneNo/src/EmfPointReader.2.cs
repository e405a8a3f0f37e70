using System.IO;
using SelneNo.FileFormats.Emf.Emf.Objects;

internal sealed class EmfPointReader
{
    /// <summary>
    /// Reads a point whose coordinates are in 28.4 fixed-point format.
    /// </summary>
    /// <param name="binaryReader">The binary reader.</param>
    /// <returns>Returns new instance of <see cref="EmfPoint28To4"/></returns>
    public static EmfPoint28To4 ReadPoint28To4(BinaryReader binaryReader)
    {
        var point = new EmfPoint28To4
        {
            X = new EmfBitFix28To4(binaryReader.ReadInt32()),
            Y = new EmfBitFix28To4(binaryReader.ReadInt32())
        };
        return point;
    }
}
