/*
 * Pops rectangle operands from the reader's item stack and appends them to the current context as
 * closed rectangular subpaths. From the top, the operands are an optional six-element array of
 * doubles used as a matrix, then either an array of x, y, width, height quadruples or four
 * scalars. The path is built and the matrix concatenated between PushContext and PopContext, with
 * RemoveFromContext called just before the pop. A missing or non-numeric operand throws.
 */
using System;
using ZenviNor.CadModifier;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.Sources;
using ZenviNor.TriangulationAlgo;
namespace ZenviNor
{
	internal sealed class RectangleOperationHandler : NamedReference
	{
		internal override void Accept(DocumentReader3 reader)
		{
			// A null reader, or one with no current context, is ignored before any item is popped.
			if (reader == null || reader.GetCurrentContext() == null)
			{
				return;
			}
			if (reader.GetItemCount() < 1)
			{
				throw new Exception(ResourceStrings2.GetString(-923437398));
			}
			TypedValue item = reader.PopItem();
			TypedValue[] values = null;
			RectangleF[] rectangles = null;
			double[] matrix = null;
			// Only a six-element array is taken as a matrix. If any of its elements is not a
			// double, the method throws instead of trying the rectangle form.
			if (TypedValue.TryGetArray(item, out values) && values.Length == 6)
			{
				matrix = new double[values.Length];
				for (int i = 0; i < values.Length; i++)
				{
					if (!TypedValue.TryGetDouble(values[i], out matrix[i]))
					{
						throw new Exception(ResourceStrings2.GetString(-923437398));
					}
				}
			}
			if (matrix != null)
			{
				if (reader.GetItemCount() < 1)
				{
					throw new Exception(ResourceStrings2.GetString(-923437398));
				}
				item = reader.PopItem();
			}
			// Each group of four values becomes one rectangle, so [0, 0, 10, 5, 20, 0, 3, 3]
			// yields (0, 0, 10, 5) and (20, 0, 3, 3). An empty array yields no rectangles and an
			// empty path.
			if (TypedValue.TryGetArray(item, out values) && values.Length % 4 == 0)
			{
				rectangles = new RectangleF[values.Length / 4];
				for (int j = 0; j < values.Length; j += 4)
				{
					if (!TypedValue.TryGetFloat(values[j], out float x))
					{
						throw new Exception(ResourceStrings2.GetString(-923437398));
					}
					if (!TypedValue.TryGetFloat(values[j + 1], out float y))
					{
						throw new Exception(ResourceStrings2.GetString(-923437398));
					}
					if (!TypedValue.TryGetFloat(values[j + 2], out float width))
					{
						throw new Exception(ResourceStrings2.GetString(-923437398));
					}
					if (!TypedValue.TryGetFloat(values[j + 3], out float height))
					{
						throw new Exception(ResourceStrings2.GetString(-923437398));
					}
					rectangles[j / 4] = new RectangleF(x, y, width, height);
				}
			}
			if (values != null && rectangles == null)
			{
				throw new NotImplementedException(ResourceStrings2.GetString(-923437465));
			}
			// In the scalar form, the item already popped is the height, and width, y and x are
			// popped after it. Operands pushed as 1, 2, 3, 4 therefore give a rectangle at (1, 2)
			// sized 3 by 4.
			if (rectangles == null)
			{
				rectangles = new RectangleF[1];
				if (!TypedValue.TryGetFloat(item, out float rectHeight))
				{
					throw new Exception(ResourceStrings2.GetString(-923437398));
				}
				if (reader.GetItemCount() < 3)
				{
					throw new Exception(ResourceStrings2.GetString(-923437398));
				}
				if (!TypedValue.TryGetFloat(reader.PopItem(), out float rectWidth))
				{
					throw new Exception(ResourceStrings2.GetString(-923437398));
				}
				if (!TypedValue.TryGetFloat(reader.PopItem(), out float rectY))
				{
					throw new Exception(ResourceStrings2.GetString(-923437398));
				}
				if (!TypedValue.TryGetFloat(reader.PopItem(), out float rectX))
				{
					throw new Exception(ResourceStrings2.GetString(-923437398));
				}
				rectangles[0] = new RectangleF(rectX, rectY, rectWidth, rectHeight);
			}
			reader.PushContext();
			reader.GetCurrentContext().NewPath();
			foreach (RectangleF rectangle in rectangles)
			{
				// Each rectangle is traced from its corner along the width, then the height, then
				// back along the width before the path is closed.
				reader.GetCurrentContext().MoveTo(new Vector3D2((double)rectangle.X, (double)rectangle.Y));
				reader.GetCurrentContext().RelativeLineTo(new Vector3D2((double)rectangle.Width, 0.0));
				reader.GetCurrentContext().RelativeLineTo(new Vector3D2(0.0, (double)rectangle.Height));
				reader.GetCurrentContext().RelativeLineTo(new Vector3D2((double)(rectangle.Width * -1f), 0.0));
				reader.GetCurrentContext().ClosePath();
			}
			if (matrix != null)
			{
				reader.GetCurrentContext().ConcatMatrix(matrix);
			}
			reader.RemoveFromContext();
			reader.PopContext();
		}
	}
}
