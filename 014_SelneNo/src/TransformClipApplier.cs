/*
 * Adds a stored transform and an optional clip rectangle to scene nodes that are both composite
 * nodes and visual elements; other nodes are left untouched. The translation is scaled by the
 * incoming transform before it is set or appended as the element's render transform.
 */
using SelneNo;

internal sealed class TransformClipApplier : IRegionDrawer
{
	protected TransformMatrix Transform;

	private RectangleF? clipRectangle;

	public TransformClipApplier(TransformMatrix transform, RectangleF? clipRectangle)
	{
		Transform = transform.bonw();
		this.clipRectangle = clipRectangle;
	}

	public void __ncde202f9ef21f9d6f31775b1(SceneNode node, RectangleF area, TransformMatrix transform)
	{
		if (!(node is CompositeNode))
		{
			return;
		}
		if (transform == null)
		{
			transform = new TransformMatrix();
		}
		VisualElement element = node as VisualElement;
		if (element == null)
		{
			return;
		}
		// Only the offsets are scaled; e.g. stored offset (10, 5) with incoming M11 2 and M22 3
		// becomes (20, 15). Rotation and scale terms are copied unchanged.
		TransformMatrix matrix = new TransformMatrix(Transform.M11, Transform.M12, Transform.M21, Transform.M22, Transform.M31 * transform.M11, Transform.M32 * transform.M22);
		if (element.RenderTransform == null)
		{
			element.SetRenderTransform(matrix);
		}
		else
		{
			element.RenderTransform.bonr(matrix, System.Drawing.Drawing2D.MatrixOrder.Append);
		}
		if (clipRectangle.HasValue)
		{
			System.Drawing.RectangleF clip = GeometryConverter2.ToDrawing(clipRectangle.Value);
			// The clip keeps its size but moves to the origin; its render transform then comes
			// from the element's render transform through bonx.
			clip = new System.Drawing.RectangleF(0f, 0f, clip.Width, clip.Height);
			if (element.Clip == null)
			{
				element.SetClip(CompositeShape.FromRectangle(clip));
			}
			else
			{
				element.SetClip(BoundsHelper2.IntersectBounds(element.Clip, clip));
			}
			element.Clip.SetRenderTransform(element.RenderTransform.bonx());
		}
	}
}
