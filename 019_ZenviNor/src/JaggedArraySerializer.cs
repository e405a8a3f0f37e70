/*
 * Renders a PointSetData header. In partial mode each point of every polygon goes to SetOrigin in
 * order; otherwise all polygons are converted into one PointPaths and given to the brush's cmhz.
 */
using System;

/// <internal/>
internal sealed class JaggedArraySerializer : ProcessorBase2
{
    public override void Process(Element5 header, bool isPartial, IRenderState reader)
    {
        var header2 = header as PointSetData;
        // Any other header type is rejected with a message naming both types.
        if (header2 == null)
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + header.GetType().Name);

        if (isPartial)
        {
            for (int i = 0; i < header2.GetPolygons().Length; i++)
            {
                for (int j = 0; j < header2.GetPolygons()[i].Length; j++)
                {
                    reader.SetOrigin(header2.GetPolygons()[i][j]);
                }
            }
        }else
            reader.GetBrush().cmhz(new PointPaths(PointConverter2.ToPointF(header2.GetPolygons())));
    }
}
