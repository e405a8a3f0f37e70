/*
 * Flattens a page's native shapes into a remove-only list of DiagramShape wrappers. Removing a
 * wrapper deletes its native shape from whichever collection holds that shape.
 */
namespace GalnoRas.Watermark.Contents.Diagram
{
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using Aspose.Diagram;
    using Common;

    /// <summary>
    /// Represents a Diagram Shape List
    /// </summary>
    [ComVisible(false)]
    public class DiagramShapeCollection : RemoveOnlyListBase<DiagramShape>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ShapeCollection nativeShapes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly DiagramPage page;

        internal DiagramShapeCollection(ShapeCollection shapeCollection, DiagramPage page)
        {
            nativeShapes = shapeCollection;
            this.page = page;
            AddShapes(shapeCollection);
        }

        internal void AddShape(Shape shape)
            => GetItems().Add(new DiagramShape(shape, page));
        internal override void OnItemRemoving(DiagramShape item)
            => RemoveShape(item.GetNativeShape());
        private void AddShapes(ShapeCollection ShapeCollection)
        {
            foreach (Shape shape in ShapeCollection)
            {
                // A group without a master is not wrapped itself. Its children are added
                // recursively, so nested plain groups flatten to their member shapes, while a
                // group with a master stays one shape.
                if (shape.Type == TypeValue.Group && shape.Master == null)
                    AddShapes(shape.Shapes);
                else
                    AddShape(shape);
            }
        }

        private void RemoveShape(Shape shape)
        {
            // A grouped shape is removed from its parent group's collection rather than from the
            // collection passed to the constructor.
            if (shape.IsInGroup())
                shape.ParentShape.Shapes.Remove(shape);
            else
                nativeShapes.Remove(shape);
        }
    }
}
