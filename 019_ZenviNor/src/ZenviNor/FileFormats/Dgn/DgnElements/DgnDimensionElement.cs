/*
 * Dimension element with degenerate bounds: MinPoint and MaxPoint each return a new Cad3DPoint at
 * (0, 0, 0).
 */
using ZenviNor.FileFormats.Cad.CadObjects;

namespace ZenviNor.FileFormats.Dgn.DgnElements
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class DgnDimensionElement : DgnDrawableEntityBase
    {
        public override Cad3DPoint MinPoint => new Cad3DPoint(0, 0, 0);

        public override Cad3DPoint MaxPoint => new Cad3DPoint(0, 0, 0);
    }
}
