/*
 * Flattens a drawable tree. Apply walks it with this visitor and returns a new root group in which
 * every path, image and text carries its full accumulated transform and transformed clip. Two
 * stacks move together: transforms holds the combined matrix at each depth, and groups holds the
 * output group receiving copies. PushGroup and PopGroup push and pop one entry on each, so every
 * VisitGroup must be matched by a LeaveGroup. Paths and texts are cloned before their transforms
 * change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class TransformingVisitor : INodeVisitor2
{
	private readonly Options options;

	private readonly Stack<ShapeGroup> groups = new Stack<ShapeGroup>();

	private readonly Stack<TransformMatrix> transforms = new Stack<TransformMatrix>();

	/// <summary>
	/// Starts with an identity matrix and an empty root group. Flatten is set on a clone of the
	/// options rather than on the options passed in.
	/// </summary>
	private TransformingVisitor(DrawingOptions drawingOptions)
	{
		transforms.Push(new TransformMatrix());
		groups.Push(new ShapeGroup(null));
		DrawingOptions copy = drawingOptions.Clone();
		copy.SetRenderFlags(RenderFlags.Flatten);
		options = new Options(copy);
	}

	internal static Drawable Apply(Drawable drawable, DrawingOptions drawingOptions)
	{
		TransformingVisitor visitor = new TransformingVisitor(drawingOptions);
		drawable.Accept(visitor);
		// After a balanced walk only the root group is left on the stack, so this returns the
		// root.
		return visitor.CurrentGroup();
	}

	public override void VisitGroup(ShapeGroup group)
	{
		PushGroup(group);
	}

	public override void LeaveGroup(ShapeGroup group)
	{
		PopGroup();
	}

	public override void VisitPath(DrawingShape shape)
	{
		// The shape's own transform is folded into the cumulative matrix and then cleared on the
		// copy, so it is not applied twice.
		PushTransform(shape.GetTransform());
		DrawingShape copy = shape.CloneShape();
		copy.SetTransform(null);
		copy.SetClip(TransformPath(copy.GetClip()));
		copy.SetMatrix(CurrentTransform());
		if (copy.GetStroke() != null)
		{
			// Stroke width is rescaled by transforming a width-by-width square and keeping the
			// smaller side. A width of 2 under scale 3 by 0.5 becomes a 6 by 1 rectangle, so the
			// new width is 1.
			RectangleF rectangleF = new RectangleF(0f, 0f, copy.GetStroke().GetWidth(), copy.GetStroke().GetWidth());
			rectangleF = CurrentTransform().TransformRect(rectangleF);
			copy.GetStroke().SetWidth(Math.Min(rectangleF.Width, rectangleF.Height));
		}
		if (copy.GetFill() is ColoredBase coloredFill)
		{
			// A colored fill without a transform first gets an identity one. The cumulative matrix
			// is then appended, so it acts after the fill's own transform.
			if (coloredFill.GetTransform() == null)
			{
				coloredFill.SetTransform(new TransformMatrix());
			}
			coloredFill.GetTransform().Multiply(CurrentTransform(), MatrixOrder.Append);
		}
		CurrentGroup().Add(copy);
		PopTransform();
	}

	public override void VisitImage(Border3 node)
	{
		// A null result from VisibilityCheck means the image is skipped entirely.
		if (VisibilityCheck.Check(node, this, options, CurrentTransform()) == null)
		{
			return;
		}
		DrawingShape shape = DrawingShape.FromRectangle(node.GetBounds());
		shape.SetMatrix(CurrentTransform());
		BrushTarget brush = new BrushTarget(node.GetImageBytes(), WrapMode.Clamp);
		shape.SetFill(brush);
		ImageInfo2 imageInfo = ImageCodecHelper.LoadFromBytes(node.GetImageBytes());
		// The image's pixel size is converted to points at 96 DPI. The matrix maps that natural
		// size onto the node's bounds before the cumulative transform is appended.
		float widthPoints = (float)UnitConverter.PixelToPoint((double)imageInfo.GetPixelWidth(), 96.0);
		float heightPoints = (float)UnitConverter.PixelToPoint((double)imageInfo.GetPixelHeight(), 96.0);
		TransformMatrix matrix = TransformMatrix.FromRectangles(new RectangleF(0f, 0f, widthPoints, heightPoints), new RectangleF(0f, 0f, node.GetBounds().Width, node.GetBounds().Height));
		matrix.Multiply(CurrentTransform(), MatrixOrder.Append);
		// The brush gets the same matrix, but only its offsets are multiplied by 1.3333334. Dx 30
		// becomes about 40, while the scale and shear terms stay unchanged.
		float offsetScale = 1.3333334f;
		brush.SetTransform(new TransformMatrix(matrix.GetM11(), matrix.GetM12(), matrix.GetM21(), matrix.GetM22(), matrix.GetDx() * offsetScale, matrix.GetDy() * offsetScale));
		CurrentGroup().Add(shape);
	}

	public override void VisitText(ShapeNode2 text)
	{
		if (!text.IsHidden())
		{
			PushTransform(text.GetTransform());
			// The origin is prepended, so it moves the text in its own coordinates before any
			// parent transform. The 1.3333334 scale is appended, so it acts last. The origin is
			// then reset to zero on the copy because it now lives in the matrix.
			CurrentTransform().Translate(text.GetOrigin().X, text.GetOrigin().Y, MatrixOrder.Prepend);
			CurrentTransform().Scale(1.3333334f, 1.3333334f, MatrixOrder.Append);
			ShapeNode2 copy = (ShapeNode2)text.CloneNode();
			copy.SetTransform(CurrentTransform());
			copy.SetOrigin(PointF.Empty);
			// Font and glyphs are scaled by 0.75, or by 0.6 (0.75 × 0.8) when the font name
			// matches the table entry. Multiplied by the 1.3333334 scale above, 0.75 gives about
			// 1.
			float scale = 0.75f;
			if (string.Equals(text.GetFont().GetName(), StringTable2.Lookup(-2076937535), StringComparison.OrdinalIgnoreCase))
			{
				scale *= 0.8f;
			}
			ScalingVisitor.ScaleFontCached(copy, scale, null);
			ScalingVisitor.ScaleGlyphs(copy, scale);
			// With a clip, PushGroup adds a fresh nested group whose clip is the text's clip under
			// the current matrix. ClipGroup only carries the clip and is not itself added. The
			// text copy goes into the nested group with its own clip cleared, and PopGroup removes
			// both stack entries pushed for it.
			bool hasClip = text.GetClip() != null;
			if (hasClip)
			{
				ShapeGroup clipGroup = new ShapeGroup(null);
				clipGroup.SetClip(copy.GetClip());
				PushGroup(clipGroup);
				copy.SetClip(null);
			}
			CurrentGroup().Add(copy);
			if (hasClip)
			{
				PopGroup();
			}
			PopTransform();
		}
	}

	private void PushTransform(TransformMatrix transform)
	{
		// The current matrix is cloned before combining, so later edits such as the Translate and
		// Scale in VisitText never change the parent entry. Prepend makes the child's transform
		// act first, in its local coordinates. A null transform pushes an unchanged copy.
		TransformMatrix combined = CurrentTransform().Clone();
		if (transform != null)
		{
			combined.Multiply(transform, MatrixOrder.Prepend);
		}
		transforms.Push(combined);
	}

	private void PopTransform()
	{
		transforms.Pop();
	}

	private TransformMatrix CurrentTransform()
	{
		return transforms.Peek();
	}

	private void PushGroup(ShapeGroup group)
	{
		PushTransform(group.GetTransform());
		ShapeGroup copy = new ShapeGroup(null);
		// The group's clip is transformed with the newly pushed matrix, which already includes the
		// group's own transform. The copy is attached to the parent before it becomes current.
		copy.SetClip(TransformPath(group.GetClip()));
		CurrentGroup().Add(copy);
		groups.Push(copy);
	}

	private void PopGroup()
	{
		// Pops one group and one transform, undoing PushGroup.
		groups.Pop();
		transforms.Pop();
	}

	private PathData TransformPath(PathData path)
	{
		if (path == null)
		{
			return null;
		}
		// Works on a clone so the source path is untouched. A clip whose transformed bounds give
		// width × height × 4 above 8388608 is dropped and null is returned. For example, 1000 by
		// 1000 gives 4,000,000 and is kept, while 2000 by 2000 gives 16,000,000 and is dropped.
		PathData transformed = path.Clone();
		transformed.Transform(CurrentTransform());
		RectangleF bounds = BoundsMeasurer.Measure(transformed);
		if (bounds.Width * bounds.Height * 4f > 8.388608E+06f)
		{
			return null;
		}
		return transformed;
	}

	private ShapeGroup CurrentGroup()
	{
		return groups.Peek();
	}
}
