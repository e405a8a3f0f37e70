using System;
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Core.VectorPaths;
using Aspose.PSD.Shapes;

/// <summary>
/// Converts between vector path records and figures in image-size coordinates.
/// </summary>
internal static class FigureConverter
{
    ///<summary> 
    ///Converts a VectorPathResource into an Figure
    ///</summary>
    ///<param name="a">Path Resource</param>
    ///<param name="b">Size of the image</param>
    public static Figure ToFigure(VectorPathData a, Size b)
    {
        if (a == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109700880));
        }

        Figure c = new Figure();
        AddShapes(c, a, b);
        return c;
    }

    ///<summary> 
    ///Converts a Figure into a VectorPathResource
    ///</summary>
    ///<param name="a">The figure</param>
    ///<param name="b">Size of the image</param>
    public static VectorPathData ToRecords(Figure a, Size b)
    {
        if (a == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109700895));
        }

        VectorPathData c = new VectorPathData();
        c.Records(CollectRecords(a, b));
        return c;
    }

    ///<summary> 
    ///Converts a VectorPathResource into shapes and adds them to the figure.
    ///</summary>
    ///<param name="a">The figure that receives the shapes</param>
    ///<param name="b">Path Resource</param>
    ///<param name="c">Size of the image</param>
    private static void AddShapes(Figure a, VectorPathData b, Size c)
    {
        // Knot records are grouped into subpaths, and each group becomes one shape.
        foreach (List<BezierKnotRecord> k in VectorPathUtil.GroupBezierKnots(b.Records()))
        {
            a.AddShape(BezierConverter.akqi(k, c));
        }
    }

    ///<summary> 
    ///Converts a Figure into a VectorPathResource.
    ///</summary>
    ///<param name="a">The figure</param>
    ///<param name="b">Size of the image</param>
    private static List<VectorPathRecord> CollectRecords(Figure a, Size b)
    {
        List<VectorPathRecord> c = new List<VectorPathRecord>();
        foreach (Shape l in a.Shapes)
        {
            // Only Bezier shapes can be turned back into records; any other shape stops the whole
            // conversion.
            if (l is BezierShape)
            {
                c.AddRange(BezierConverter.akqi((BezierShape)l, b));
            }
            else
            {
                throw new ApplicationException(StringTable.DecodeString(2109700874));
            }
        }

        return c;
    }
}
