/*
 * Area formulas for CAD shapes. A circle's area is π·r², with r taken from its weight. Arc
 * segments use ½(θ − sin θ)·r², and elliptic arc segments take their angle in degrees. A
 * polyline's area comes from the shoelace formula, plus the circular segment of each bulged edge,
 * minus the parts where neighbouring edges cut into that arc.
 */
namespace ZenviNor.FileFormats.Tiff
{
    using System;
    
    internal sealed class ShapeAreaCalculator
    {
        internal double EllipseArea(WeightHolder circle)
        {
            double PI = 3.1415926535897931;
            double area = 0;
            WeightHolder temp = circle;
            // Weight is read twice for π·w·w; for example, weight 2 gives about 12.566.
            area = PI * temp.GetWeight();
            area = area * circle.GetWeight();
            return area;
        }
        
        internal double ArcSegmentArea(Arc2 arc)
        {
            double angle = Math.Abs(arc.ailq());
            // The angle is used as radians with its sign dropped. Example: θ = π with both factors
            // 1 gives π/2, half a unit disk.
            double area = 0.5 * (angle - Math.Sin(angle)) * arc.ailk() * arc.ailm();
            return area;
        }
        
        internal double SectorSegmentArea(Vector3D ellipticArc)
        {
            // Z holds degrees and X the radius. Example: Z = 180 and X = 2 give ½·π·4 = 2π.
            double angle = GeometryMath.DegreesToRadians(Math.Abs(ellipticArc.Z()));
            double area = 0.5 * (angle - Math.Sin(angle)) * ellipticArc.X() * ellipticArc.X();
            return area;
        }
        
        internal double PolylineBulgeArea(GeometryData2 lwPolyline)
        {
            // prepare points array
            System.Collections.Generic.List<ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint> plineArr = new System.Collections.Generic.List<ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint>();
            for (int i = 0; i < lwPolyline.GetPoints().Count; i++)
            {
                plineArr.Add(new ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint(lwPolyline.GetPoints()[i].X, lwPolyline.GetPoints()[i].Y, lwPolyline.GetPoints()[i].Z));
            }
            // close polyline if closed flag is set
            if (lwPolyline.GetClosed())
                plineArr.Add(plineArr[0]);
            // calculate area
            double area = 0;
            // Shoelace sum over consecutive points. The list needs at least one point, or indexing
            // plineArr[0] throws.
            for (int i = 0; i < plineArr.Count - 1; i++)
            {
                area += plineArr[i].X * plineArr[i + 1].Y - plineArr[i + 1].X * plineArr[i].Y;
            }
            // Adds the closing term from last to first point, which is 0 when the polyline was
            // closed above. Example: open unit square (0,0),(1,0),(1,1),(0,1): terms 0+1+1+0 plus
            // closing 0 give 2, and 2 / 2 = 1.
            area = Math.Abs(area + plineArr[plineArr.Count - 1].X * plineArr[0].Y - plineArr[0].X * plineArr[plineArr.Count - 1].Y) / 2;
            // add bulges
            for (int i = 0; i < plineArr.Count - 1; i++)
            {
                // get bulge
                double bulge = (lwPolyline.GetWeights().Count > i) ? lwPolyline.GetWeights()[i] : 0;
                // Edges without a stored weight, or with a bulge of at most 0.001 in size, count
                // as straight.
                if (Math.Abs(bulge) > 0.001)
                {
                    // prepare data to calculate area
                    double angle = 4 * Math.Atan(bulge);
                    ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint pointStart = new ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint(plineArr[i].X, plineArr[i].Y);
                    ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint pointEnd = new ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint(plineArr[i + 1].X, plineArr[i + 1].Y);
                    double chordLength = pointStart.Distance(pointEnd);
                    // Example: chord 2 and bulge 1 give sagitta 1 and radius (4 + 4) / 8 = 1, so
                    // the segment adds π/2. A negative bulge makes the sagitta, radius and segment
                    // area negative, so it subtracts.
                    double sagitta = chordLength * Math.Tan(angle / 4) / 2;
                    double radius = (4 * sagitta * sagitta + chordLength * chordLength) / (8 * sagitta);
                    // calculate circular segment area
                    double segmArea = 0.5 * (angle - Math.Sin(angle)) * radius * radius;
                    area += segmArea;
                    // calculate Arc center
                    int orientation = 1;
                    if (bulge < 0)
                        orientation = -1;
                    // Cosine and sine of the chord direction, used to step perpendicular to it
                    // from the midpoint.
                    double cosinus = (pointEnd.X - pointStart.X) / chordLength;
                    double sinus = (pointEnd.Y - pointStart.Y) / chordLength;
                    double dist = Math.Sqrt(radius * radius - chordLength * chordLength / 4);
                    // Rounding can push r² slightly below chord²/4; NaN is then taken as 0,
                    // putting the centre on the chord.
                    if (double.IsNaN(dist))
                        dist = 0;
                    ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint pointCenter = new ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint((pointStart.X + pointEnd.X) / 2 - orientation * dist * sinus, (pointStart.Y + pointEnd.Y) / 2 + orientation * dist * cosinus);
                    // A radius smaller than the sagitta means the arc is more than a half circle,
                    // so the centre lies on the other side of the chord.
                    if (Math.Abs(radius) < Math.Abs(sagitta))
                    {
                        pointCenter.X = (pointStart.X + pointEnd.X) / 2 + orientation * dist * sinus;
                        pointCenter.Y = (pointStart.Y + pointEnd.Y) / 2 - orientation * dist * cosinus;
                    }
                    // fit arc start and and angles in a 360 system
                    ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint endDir = new ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint(1, 0);
                    ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint beginDir = new ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint(pointStart.X - pointCenter.X, pointStart.Y - pointCenter.Y);
                    // Dot and cross products with the x axis give the cosine and sine, scaled by
                    // the radius, of the start point's angle around the centre.
                    double angleStartRad = endDir.X * beginDir.X + endDir.Y * beginDir.Y;
                    double angle90 = endDir.X * beginDir.Y - endDir.Y * beginDir.X;
                    double angleStart = Math.Atan2(angle90, angleStartRad); // arc angle start is in a range of (-Pi..+Pi]
                    if (angle90 < 0)
                        angleStart += 2 * Math.PI; // arc angle start is in a range of [0..2*Pi)
                    // find segment intersection with the circle to reduce circular segment area
                    if (i != 0)
                    {
                        ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint pointPrevious = new ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint(plineArr[i - 1].X, plineArr[i - 1].Y);
                        bool bIntersectionFound = false;
                        ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint[] points = ArcTessellator.IntersectCircleSegment(pointPrevious, pointStart, pointCenter, radius, angleStart, angle, out bIntersectionFound);
                        if (points != null && bIntersectionFound)
                        {
                            // For two points a distance d apart, repAngle = 2·asin(d / 2r), and
                            // twice that segment is removed. Example: d = r gives repAngle = π/3.
                            if (HatchEntityConverter2.IsPointOnSegment(pointStart.GetGarmenixPoint(), pointEnd.GetGarmenixPoint(), points[0].GetGarmenixPoint()))
                            {
                                double wedgeArea = points[0].Distance(points[1]);
                                double repAngle = 2 * Math.Asin(0.5 * wedgeArea / radius);
                                double segmAreaNeg = 0.5 * (repAngle - Math.Sin(repAngle)) * radius * radius;
                                area -= 2 * segmAreaNeg;
                            }
                        }
                        ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint pointNext = null;
                        // The next point is two ahead. On the closing edge, whose end is the same
                        // object as the first point, the walk wraps to point 1.
                        if (i < plineArr.Count - 2)
                            pointNext = new ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint(plineArr[i + 2].X, plineArr[i + 2].Y);
                        else if (ReferenceEquals(plineArr[i + 1], plineArr[0]))
                            pointNext = new ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint(plineArr[1].X, plineArr[1].Y);
                        if (pointNext != null)
                        {
                            bIntersectionFound = false;
                            points = ArcTessellator.IntersectCircleSegment(pointEnd, pointNext, pointCenter, radius, angleStart, angle, out bIntersectionFound);
                            if (points != null && bIntersectionFound)
                            {
                                if (HatchEntityConverter2.IsPointOnSegment(pointEnd.GetGarmenixPoint(), pointStart.GetGarmenixPoint(), points[1].GetGarmenixPoint()))
                                {
                                    double wedgeArea = points[0].Distance(points[1]);
                                    double repAngle = 2 * Math.Asin(0.5 * wedgeArea / radius);
                                    double segmAreaNeg = 0.5 * (repAngle - Math.Sin(repAngle)) * radius * radius;
                                    area -= 2 * segmAreaNeg;
                                }
                            }
                        }
                    }
                }
            }
            return area;
        }
    }
}
