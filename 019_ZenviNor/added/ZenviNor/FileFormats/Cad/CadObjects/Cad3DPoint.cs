namespace ZenviNor.FileFormats.Cad.CadObjects
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// A point (or vector) of a drawing in three coordinates; one made from two coordinates lies at Z = 0.
    /// </summary>
    [ComVisible(false)]
    public class Cad3DPoint
    {
        public Cad3DPoint()
        {
        }

        public Cad3DPoint(double x, double y)
            : this(x, y, 0)
        {
        }

        public Cad3DPoint(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }
    }
}
