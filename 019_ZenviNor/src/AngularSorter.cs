using ZenviNor.FileFormats.Cad.CadObjects;
using System;
using System.Collections.Generic;

internal static class AngularSorter
{
    public static List<Vector3D2> SortByAngle(Vector3D2[] points)
    {
        double[] bounds = PointQuantizer2.GetBounds(points);
        Vector3D2 center = new Vector3D2(bounds[0] + (bounds[2] - bounds[0]) / 2.0, bounds[1] + (bounds[3] - bounds[1]) / 2.0);
        List<Vector3D2> list = new List<Vector3D2>(points);
        list.Sort(new AngleComparer(center));
        return list;
    }

    public static List<Cad3DPoint> SortByAngle(List<Cad3DPoint> points)
    {
        Vector3D2[] array = new Vector3D2[points.Count];
        for (int i = 0; i < points.Count; i++)
        {
            array[i] = PointQuantizer2.Quantize(points[i].X, points[i].Y, points[i].Z);
        }
        List<Vector3D2> list = AngularSorter.SortByAngle(array);
        List<Cad3DPoint> list2 = new List<Cad3DPoint>(points.Count);
        for (int num = 0; num < points.Count; num++)
        {
            list2.Add(new Cad3DPoint(list[num].GetX(), list[num].GetY(), list[num].GetZ()));
        }
        return list2;
    }

    private sealed class AngleComparer : Comparer<Vector3D2>
    {
        private Vector3D2 center;

        public AngleComparer(Vector3D2 center)
        {
            this.center = center;
        }

        public override int Compare(Vector3D2 first, Vector3D2 second)
        {
            double num = Math.Atan2(first.GetY() - center.GetY(), first.GetX() - center.GetX());
            double num2 = Math.Atan2(second.GetY() - center.GetY(), second.GetX() - center.GetX());
            if (num < num2)
            {
                return -1;
            }
            if (num2 < num)
            {
                return 1;
            }
            return 0;
        }
    }
}
