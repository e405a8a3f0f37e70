/*
 * Produces a transformed drawing, substituting a fallback image when the options allow it and
 * ResourceLoader2 supplies bytes: a nested layout job runs over those bytes and its group is
 * mapped onto the source's bounds. Otherwise the base implementation is used. BuildResult renders
 * records through a writer picked by visibility and chunking.
 */
using System.Drawing.Drawing2D;

internal sealed class TransformedGraphicsNode : LayoutJobBase
{
	public TransformedGraphicsNode(LayoutContext4 context, DrawingOptions options)
		: base(context, options)
	{
	}

	public override ShapeGroup GetTransformedDrawing()
	{
		if (GetOptions().IsImageFallbackEnabled())
		{
			byte[] data = ResourceLoader2.LoadFallbackImage(GetSource());
			if (data != null)
			{
				LayoutContext4 context = new LayoutContext4(new GeometryBounds(data), GetContext());
				ShapeGroup group = LayoutJobBase.Create(context, GetOptions()).GetTransformedDrawing();
				ApplyTransform(group, context.Document());
				return group;
			}
		}
		return base.GetTransformedDrawing();
	}

	private void ApplyTransform(ShapeGroup group, GeometryBounds bounds)
	{
		if (group.GetTransform() == null)
			group.SetTransform(new TransformMatrix());

		// Appended after any existing transform, this maps the fallback's bounds onto the source's
		// bounds.
		TransformMatrix transform = TransformMatrix.FromRectangles(bounds.GetBounds(), GetSource().GetBounds());
		group.GetTransform().Multiply(transform, MatrixOrder.Append);
	}

	protected override ShapeGroup BuildResult()
	{
		ShapeGroup result;
		using (IDocumentWriter writer = CreateWriter())
		{
			if (GetOptions().IsStrict() || GetOptions().IsClipEnabled())
			{
				LayoutResult2 layout = OpcodeProcessor.Create(GetContext(), GetOptions().IsStrict(), writer);
				// In strict mode layout errors abandon the render: the job is marked incomplete, a
				// warning is logged and null is returned, with the writer still disposed by the
				// using block.
				if (GetOptions().IsStrict() && layout.HasErrors())
				{
					SetIncomplete(true);
					GetContext().Layout().Log(LogLevel.Warning, LogCategory.Rendering, layout.GetErrorMessage());
					return null;
				}

				if (GetOptions().IsClipEnabled() && layout.HasClipping())
					ClipHelper.Process(GetContext(), layout, writer);
			}

			RecordRenderer renderer = new RecordRenderer(GetContext(), writer, GetOptions().IsStrict());
			renderer.Render();
			SetIncomplete(renderer.IsIncomplete());
			result = renderer.GetResult();
		}
		return result;
	}

	private IDocumentWriter CreateWriter()
	{
		// Invisible contexts render into EmptySource.Instance; otherwise a CachedRenderer given
		// GetMaxCacheSize is used unless chunking is requested.
		if (!GetContext().IsVisible())
			return EmptySource.Instance;

		if (!GetOptions().IsChunked())
			return new CachedRenderer(GetSource(), GetContext().Extent(), GetOptions().GetMaxCacheSize());

		return new ChunkedImageSource(GetSource(), GetContext().Extent());
	}
}
