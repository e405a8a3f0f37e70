/*
 * Drawing-entity interface for DGN elements that take child elements one at a time through
 * AddChild.
 */
namespace ZenviNor.FileFormats.Dgn.DgnElements
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface ICompositeDgnElement : IDrawingEntity
    {
        void AddChild(DgnElementBase child);
    }
}
