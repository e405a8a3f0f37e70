/*
 * Lists a worksheet's shapes as SpreadsheetShape wrappers, leaving out group, chart and OLE
 * shapes, and allows only removal. Removing an item from the list triggers OnItemRemoving, which
 * deletes the native shape. Any enclosing groups are ungrouped first. A comment shape is then
 * removed through the worksheet's comment collection, and any other shape through the native shape
 * collection.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

using Aspose.Cells;

using GalnoRas.Watermark.Common;

namespace GalnoRas.Watermark.Contents.Spreadsheet
{
    [ComVisible(false)]
    public class SpreadsheetShapeCollection : RemoveOnlyListBase<SpreadsheetShape>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Aspose.Cells.Drawing.ShapeCollection _shapeCollectionArg;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly SpreadsheetWorksheet _worksheet;

        internal SpreadsheetShapeCollection(Aspose.Cells.Drawing.ShapeCollection shapeCollectionArg, SpreadsheetWorksheet worksheetArg)
        {
            _shapeCollectionArg = shapeCollectionArg;
            _worksheet = worksheetArg;

            foreach (var shape in shapeCollectionArg)
            {
                // Group, chart and OLE object shapes are skipped when building the list, so they
                // can never be removed through it.
                if (!(shape is Aspose.Cells.Drawing.GroupShape || shape is Aspose.Cells.Drawing.ChartShape || shape is Aspose.Cells.Drawing.OleObject))
                {
                    AddShape(shape);
                }
            }
        }

        internal void AddShape(Aspose.Cells.Drawing.Shape shape)
        {
            GetItems().Add(new SpreadsheetShape(shape, _worksheet));
        }

        internal override void OnItemRemoving(SpreadsheetShape shapeArg)
        {
            _removeItem(shapeArg.GetShape());
        }

        private void _removeItem(Aspose.Cells.Drawing.Shape shapeArg)
        {
            // The shape is freed from its enclosing groups before it is deleted.
            _removeFromGroupShape(shapeArg, _shapeCollectionArg);

            var commentShape = shapeArg as Aspose.Cells.Drawing.CommentShape;

            if (commentShape != null)
            {
                // A comment shape with no attached comment is left where it is.
                if (commentShape.Comment != null)
                {
                    // A comment is removed by its row and column instead of through the shape
                    // collection.
                    _worksheet.GetNativeWorksheet().Comments.RemoveAt(commentShape.Comment.Row, commentShape.Comment.Column);
                }
            }
            else
            {
                _shapeCollectionArg.Remove(shapeArg);
            }
        }

        private static void _removeFromGroupShape(Aspose.Cells.Drawing.Shape shape, Aspose.Cells.Drawing.ShapeCollection shapeCollection)
        {
            // The recursion reaches the outermost group first, so groups are dissolved from the
            // outside in. For a shape in G1 nested in G2, G2 is ungrouped first and then G1.
            if (shape.Group != null)
            {
                _removeFromGroupShape(shape.Group, shapeCollection);
                shapeCollection.Ungroup(shape.Group);
            }
        }
    }
}
