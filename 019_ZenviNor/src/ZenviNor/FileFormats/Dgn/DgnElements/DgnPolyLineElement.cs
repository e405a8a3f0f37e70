/*
 * Builds a line element from a CharacterMapTable by passing each Point2D6 in its entries to fucw,
 * in enumeration order.
 */
namespace ZenviNor.FileFormats.Dgn.DgnElements
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class DgnPolyLineElement : DgnLineElement
    {
        internal DgnPolyLineElement(CharacterMapTable element) : base()
        {
            foreach (Point2D6 tPoint in element.entries)
            {
                this.fucw(tPoint);
            }
        }
    }
}
