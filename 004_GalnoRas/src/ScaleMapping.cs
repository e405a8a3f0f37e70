/*
 * Sets up a frame descriptor that starts in anisotropic mode with window and viewport sharing the
 * given origin and extent. Each unit method passes a ratio to ApplyScale, which maps the stored
 * page size through that ratio and then multiplies the viewport by the per-axis factors scaleX and
 * scaleY. SetWindowExtent and TransformSize adjust the extents according to the map mode and then
 * end in UpdateTransform, while an unknown mode throws.
 */
using System;
using System.Drawing;

internal sealed class ScaleMapping : FrameDescriptor
{
	private readonly SizeF pageSize;

	private readonly float scaleX;

	private readonly float scaleY;

	public ScaleMapping(SizeF pageSize, PointF origin, SizeF extent, float scaleX, float scaleY)
	{
		MapMode = ImageFilter.Anisotropic;
		WindowExtent = extent;
		ViewportExtent = extent;
		WindowOrigin = origin;
		ViewportOrigin = origin;
		this.pageSize = pageSize;
		this.scaleX = scaleX;
		this.scaleY = scaleY;
	}

	protected override void ResetScale()
	{
		// With unit extents, the viewport ends up as exactly scaleX by scaleY.
		WindowExtent = new SizeF(1f, 1f);
		ViewportExtent = new SizeF(1f, 1f);
		ApplyViewportScale();
	}

	protected override void SetScaleMillimetres()
	{
		ApplyScale(0.28346458f);
	}

	protected override void SetScaleHundredthsMm()
	{
		ApplyScale(0.028346457f);
	}

	protected override void SetScaleSeventyTwoPercent()
	{
		ApplyScale(0.71999997f);
	}

	protected override void SetScaleTenthOf72()
	{
		ApplyScale(0.072000004f);
	}

	protected override void SetScaleTwips()
	{
		ApplyScale(0.05f);
	}

	protected override void SetDefaultScale()
	{
		SetScaleMillimetres();
	}

	private void ApplyScale(float metersRatio)
	{
		// The negated height flips the y axis. For a 100 by 200 page and ratio 0.05, the viewport
		// is 100 by -200 and the window is 2000 by 4000 before the factors are applied.
		ViewportExtent = new SizeF(pageSize.Width, -pageSize.Height);
		WindowExtent = new SizeF(pageSize.Width / metersRatio, pageSize.Height / metersRatio);
		ApplyViewportScale();
	}

	private void ApplyViewportScale()
	{
		ViewportExtent = new SizeF(ViewportExtent.Width * scaleX, ViewportExtent.Height * scaleY);
	}

	public override void SetWindowExtent(SizeF mediaSize)
	{
		switch (MapMode)
		{
		default:
			throw new InvalidOperationException("Unexpected map mode.");
		case ImageFilter.Isotropic:
			FitIsotropicExtent(mediaSize);
			// Jumps to the shared case so every handled mode ends by rebuilding the transform.
			goto case ImageFilter.Text;
		case ImageFilter.Anisotropic:
			WindowExtent = mediaSize;
			goto case ImageFilter.Text;
		case ImageFilter.Text:
		case ImageFilter.LoMetric:
		case ImageFilter.HiMetric:
		case ImageFilter.LoEnglish:
		case ImageFilter.HiEnglish:
		case ImageFilter.Twips:
			UpdateTransform();
			break;
		}
	}

	private void FitIsotropicExtent(SizeF templateSize)
	{
		float templateRatio = Math.Abs(templateSize.Width / templateSize.Height);
		float viewportRatio = Math.Abs(ViewportExtent.Width / ViewportExtent.Height);
		// Keeps the viewport's aspect ratio while keeping the signs of the template. For a 200 by
		// 100 template and a viewport ratio of 1, the viewport is narrower, so the width is kept
		// and the window becomes 200 by 200.
		WindowExtent = ((viewportRatio < templateRatio) ? new SizeF(templateSize.Width, Math.Sign(templateSize.Height) * Math.Abs(templateSize.Width) / viewportRatio) : new SizeF(Math.Sign(templateSize.Width) * Math.Abs(templateSize.Height) * viewportRatio, templateSize.Height));
	}

	/// <summary>
	/// Left empty, so the size and origin resets make no change to this mapping.
	/// </summary>
	public override void ResetSize(SizeF mediaSpaceTolerance)
	{
	}

	public override void TransformSize(ScaleConverter2 mediaSpaceTolerance)
	{
		switch (MapMode)
		{
		default:
			throw new InvalidOperationException("Unexpected map mode.");
		case ImageFilter.Isotropic:
			ApplyIsotropicViewport(mediaSpaceTolerance);
			goto case ImageFilter.Text;
		case ImageFilter.Anisotropic:
			ViewportExtent = mediaSpaceTolerance.ScaleSize(ViewportExtent);
			goto case ImageFilter.Text;
		case ImageFilter.Text:
		case ImageFilter.LoMetric:
		case ImageFilter.HiMetric:
		case ImageFilter.LoEnglish:
		case ImageFilter.HiEnglish:
		case ImageFilter.Twips:
			UpdateTransform();
			break;
		}
	}

	private void ApplyIsotropicViewport(ScaleConverter2 mediaSpaceTolerance)
	{
		ViewportExtent = mediaSpaceTolerance.ScaleSize(ViewportExtent);
		// The viewport is scaled first, so the window is refitted to the new viewport ratio.
		FitIsotropicExtent(WindowExtent);
	}

	public override void SetWindowOrigin(PointF origin)
	{
		WindowOrigin = origin;
		UpdateTransform();
	}

	public override void ResetOrigin(PointF canvasCenter)
	{
	}
}
