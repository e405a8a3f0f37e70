/*
 * Base for drawable nodes that carry an optional render transform, clip and owner; only the
 * transform and clip are serialized to JSON. Translate, Scale, Rotate and AppendTransform build a
 * matrix and queue it as a TransformOperation through AddOperation, prepending by default. That
 * operation later multiplies the matrix into the clip of each path or clip it visits.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal abstract class VisualElement : CompositeNode, IClipState
{
	[JsonProperty] protected TransformMatrix mRenderTransform;

	[JsonProperty] protected CompositeShape mClip;

	private ContainerNode2 mOwner;

	public TransformMatrix RenderTransform => mRenderTransform;

	public void SetRenderTransform(TransformMatrix transform)
	{
		mRenderTransform = transform;
	}

	public virtual CompositeShape Clip => mClip;

	public virtual void SetClip(CompositeShape clip)
	{
		mClip = clip;
	}

	/// <summary>
	/// Returns the owner set by SetOwner.
	/// </summary>
	public virtual ContainerNode2 GetOutline()
	{
		return mOwner;
	}

	public virtual void SetOwner(ContainerNode2 owner)
	{
		mOwner = owner;
	}

	public override void GetTransformedPoints(ref PointF first, ref PointF second, TransformMatrix renderTransform)
	{
		TransformMatrix renderTransform2;
		// Clone the incoming matrix before multiplying in this element's own, so the caller's
		// matrix is not changed. When only one matrix is present it is used as is, and when
		// neither is, null is passed on.
		if (renderTransform != null && RenderTransform != null)
		{
			renderTransform2 = renderTransform.Clone();
			renderTransform2.Multiply(RenderTransform);
		}
		else
		{
			renderTransform2 = renderTransform ?? RenderTransform;
		}
		base.GetTransformedPoints(ref first, ref second, renderTransform2);
	}

	public void Translate(float dx, float dy)
	{
		Translate(dx, dy, MatrixOrder.Prepend);
	}

	public void Translate(float dx, float dy, MatrixOrder order)
	{
		TransformMatrix renderTransform = new TransformMatrix();
		renderTransform.Translate(dx, dy);
		AppendTransform(renderTransform, order);
	}

	public void Scale(float scaleX, float scaleY)
	{
		Scale(scaleX, scaleY, MatrixOrder.Prepend);
	}

	public void Scale(float scaleX, float scaleY, MatrixOrder order)
	{
		TransformMatrix renderTransform = new TransformMatrix();
		renderTransform.Scale(scaleX, scaleY);
		AppendTransform(renderTransform, order);
	}

	public void Rotate(float grade)
	{
		Rotate(grade, MatrixOrder.Prepend);
	}

	public void Rotate(float grade, MatrixOrder order)
	{
		TransformMatrix renderTransform = new TransformMatrix();
		renderTransform.Rotate(grade);
		AppendTransform(renderTransform, order);
	}

	public void AppendTransform(TransformMatrix transform)
	{
		AppendTransform(transform, MatrixOrder.Prepend);
	}

	public void AppendTransform(TransformMatrix transform, MatrixOrder order)
	{
		AddOperation(new TransformOperation(transform, order));
	}

	[JsonObject(MemberSerialization.OptIn)]
	private sealed class TransformOperation : ElementVisitor
	{
		[JsonProperty]
		private TransformMatrix transform;

		[JsonProperty]
		private MatrixOrder order;

		public TransformOperation(TransformMatrix transform, MatrixOrder order)
		{
			this.transform = transform;
			this.order = order;
		}

		private TransformMatrix GetTransform()
		{
			return transform;
		}

		private MatrixOrder GetOrder()
		{
			return order;
		}

		public override void AddPath(ShapeGroup2 path)
		{
			Apply(path);
		}

		public override void AddClip(CompositeShape clip)
		{
			Apply(clip);
		}

		private void Apply(VisualElement element)
		{
			if (element.Clip == null)
			{
				return;
			}
			// A clip with no transform gets a clone rather than the stored matrix, since later
			// visits reach the Multiply branch and change the clip's matrix in place.
			if (element.Clip.RenderTransform == null)
			{
				element.Clip.SetRenderTransform(GetTransform().Clone());
				return;
			}
			// Combines the matrices in the order chosen when the operation was queued.
			element.Clip.RenderTransform.Multiply(GetTransform(), GetOrder());
		}
	}
}
