/*
 * Converts a point set record to and from 16-bit words: a coordinate count, two more words, the
 * points, and a closing word. ReadEntry fills a PointSetBounds from a stream, and WriteEntry emits
 * one.
 */
using System;
using System.Linq;

internal static class ImageHeaderCodec
{
    /// <summary>
    /// Reads the point set bounds
    /// </summary>
    /// <param name="acadGeomHatch">The bounds to fill.</param>
    /// <param name="cadStream">Stream reader.</param>
    public static void ReadEntry(PointSetBounds acadGeomHatch, BinaryStreamReader2 cadStream)
    {
        acadGeomHatch.Left(cadStream.ReadUInt16());
        // The count is of coordinates, two per point, so 6 reads 3 points while 7 throws.
        if (acadGeomHatch.Left() % 2 != 0)
            throw new ZenviNor.CadExceptions.ImageLoadException("WRONG NUMBER OF COORDINATES");
        acadGeomHatch.Top(cadStream.ReadUInt16());
        acadGeomHatch.Width(cadStream.ReadUInt16());
        acadGeomHatch.Points(cadStream.ReadPoints(acadGeomHatch.Left() / 2)); 
        acadGeomHatch.Count(cadStream.ReadUInt16());
    }

    public static void WriteEntry(PointSetBounds acadGeomHatch, BinaryRecordWriter7 w)
    {
        w.WriteWord(acadGeomHatch.Points().Length * 2);
        w.WriteWord(acadGeomHatch.Top());      
        w.WriteWord(acadGeomHatch.Width());
        w.WritePoints(acadGeomHatch.Points());
        w.WriteWord(acadGeomHatch.Points().Length * 2);
    }
}
