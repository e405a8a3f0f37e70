namespace ZenviNor.FileFormats.Cad.CadObjects
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// A point of a drawing in two coordinates.
    /// </summary>
    [ComVisible(false)]
    public class Cad2DPoint
    {
        public Cad2DPoint()
        {
        }

        public Cad2DPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }
    }
}
