/*
 * Builds a line element from a ModelSection by passing each Point2D6 in its cegs to fucw, in
 * enumeration order.
 */
namespace ZenviNor.FileFormats.Dgn.DgnElements
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class DgnCurveLineElement : DgnLineElement
    {
        internal DgnCurveLineElement(ModelSection element):base()
        {
            foreach(Point2D6 tPoint in element.cegs)
            {
                this.fucw(tPoint);
            }
        }
    }
}
