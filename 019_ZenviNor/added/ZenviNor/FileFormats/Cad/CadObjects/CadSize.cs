namespace ZenviNor.FileFormats.Cad.CadObjects
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// A width and a height of a drawing (a paper or plot size).
    /// </summary>
    [ComVisible(false)]
    public class CadSize
    {
        public CadSize()
        {
        }

        public CadSize(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; set; }

        public double Height { get; set; }
    }
}
