/*
 * Flattens a slide's native shape tree into a list of shape wrappers. Group shapes are expanded
 * recursively and never listed themselves, and charts are skipped. Removing an item deletes its
 * native shape from its parent group when it is grouped, otherwise from the slide's collection, so
 * shapes found at any nesting depth can be removed.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Watermark.Common;
using Aspose.Slides;
using Aspose.Slides.Charts;

namespace GalnoRas.Watermark.Contents.Presentation 
{
	/// <summary>Presentation shape collection</summary>
	[ComVisible(false)]
	public class PresentationShapeCollection : RemoveOnlyListBase<PresentationShape> 
	{
		private readonly IShapeCollection nativeShapes;
		private readonly PresentationBaseSlide parentSlide;

		internal PresentationShapeCollection(IShapeCollection shapes, PresentationBaseSlide slide) 
		{
			nativeShapes = shapes;
			parentSlide = slide;
			AddShapes(shapes);
		}

		internal void AddShape(IShape shape) 
		{
			this.GetItems().Add(new PresentationShape(shape, parentSlide));
		}

		internal override void OnItemRemoving(PresentationShape item)
		{
			RemoveShape(item.GetShape());
		}

		private void RemoveShape(IShape shape) 
		{
            if (shape.IsGrouped) 
			{
				shape.ParentGroup.Shapes.Remove(shape);
			}
			else 
			{
				nativeShapes.Remove(shape);
			}
		}

		private void AddShapes(IShapeCollection shapes) 
		{
			foreach (IShape shape in shapes) 
			{
				var groupShape = shape as IGroupShape;
                if (groupShape != null) 
				{
					AddShapes(groupShape.Shapes);
				}
                else if (!(shape is IChart))
                {
                    AddShape(shape);
                }
			}
		}
	}
}
