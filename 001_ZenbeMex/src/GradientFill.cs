/// <summary>
/// Radial gradient fill with a start and end centre (BytesUtil), a start and end radius (KeyUtil),
/// a relative flag and fallback bounds. Transform returns a fill from bkfa() whose centres and
/// radii are plain numbers in a given rectangle, and marks that fill relative. Components flagged
/// by dhha() are scaled by the rectangle, or every component is when the fill is not relative.
/// Absolute fills are laid out in a square space and then stretched back by a vertical scale
/// appended to the ecdp() matrix.
/// </summary>
internal sealed class GradientFill : FillResult {
	private BytesUtil startOffset;
	private BytesUtil endOffset;
	private KeyUtil startScale;
	private KeyUtil endScale;
	private bool isRelative;
	private System.Drawing.RectangleF bounds = System.Drawing.RectangleF.Empty;
	/// <summary>
	/// With one origin, both centres sit at it and the start radius is zero, so the gradient grows
	/// from a point; wrapping is clamped and the fill is relative.
	/// </summary>
	public GradientFill(BytesUtil origin, KeyUtil scale) : base(ShapeKind5.RadialGradient) {
		startOffset = origin;
		endScale = scale;
		endOffset = origin;
		startScale = new KeyUtil(0f, true);
		ecdp(System.Drawing.Drawing2D.WrapMode.Clamp);
		isRelative = true;
	}

	public GradientFill(BytesUtil origin, KeyUtil scale, BytesUtil target, KeyUtil targetScale) : this(origin, scale) {
		endOffset = target;
		startScale = targetScale;
	}

	public BytesUtil GetStartOffset() {
		return startOffset;
	}

	public void SetStartOffset(BytesUtil value) {
		startOffset = value;
	}

	public BytesUtil GetEndOffset() {
		return endOffset;
	}

	public void SetEndOffset(BytesUtil value) {
		endOffset = value;
	}

	public KeyUtil GetStartScale() {
		return startScale;
	}

	public void SetStartScale(KeyUtil value) {
		startScale = value;
	}

	public KeyUtil GetEndScale() {
		return endScale;
	}

	public void SetEndScale(KeyUtil value) {
		endScale = value;
	}

	public bool IsRelative() {
		return isRelative;
	}

	public void SetIsRelative(bool value) {
		isRelative = value;
	}

	public System.Drawing.RectangleF GetBounds() {
		return bounds;
	}

	public void SetBounds(System.Drawing.RectangleF value) {
		bounds = value;
	}

	public override void Accept(IShapeVisitor visitor) {
		visitor.bset(this);
	}

	public GradientFill Transform(System.Drawing.RectangleF area) {
		// An empty area falls back to the stored bounds, which stay empty unless SetBounds was
		// called.
		if (area.IsEmpty) {
			area = GetBounds();
		}

		if (!NeedsTransform()) {
			return (GradientFill)bkfa();
		}

		GradientFill result;
		float endRadius, startRadius;
		float startX = GetStartOffset().bxfb().dhgz();
		float startY = GetStartOffset().bxfc().dhgz();
		float endX = GetEndOffset().bxfb().dhgz();
		float endY = GetEndOffset().bxfc().dhgz();
		endRadius = GetEndScale().dhgz();
		startRadius = GetStartScale().dhgz();
		float aspect;
		bool isAbsolute = !IsRelative();
		// Aspect is height over width only for absolute fills; a zero width makes it infinite or
		// NaN.
		aspect = isAbsolute ? area.Height / area.Width : 1f;
		if (isAbsolute) {
			startX = startX * area.Width + area.X;
			// Y is divided by the aspect, and both radii use the width only. For example, area
			// 200x100 at 0,0 gives aspect 0.5, so start Y 0.5 becomes 100, and the later scale by
			// 0.5 maps it back to 50.
			startY = (startY * area.Height + area.Y) / aspect;
			endX = endX * area.Width + area.X;
			endY = (endY * area.Height + area.Y) / aspect;
			endRadius *= area.Width;
			startRadius *= area.Width;
		} else {
			if (GetStartOffset().bxfb().dhha()) {
				startX = startX * area.Width + area.X;
			}

			if (GetStartOffset().bxfc().dhha()) {
				startY = startY * area.Height + area.Y;
			}

			if (GetEndOffset().bxfb().dhha()) {
				endX = endX * area.Width + area.X;
			}

			if (GetEndOffset().bxfc().dhha()) {
				endY = endY * area.Height + area.Y;
			}

			if (GetEndScale().dhha()) {
				endRadius *= area.Width;
			}

			if (GetStartScale().dhha()) {
				startRadius *= area.Width;
			}
		}

		// The start radius is clamped so it never exceeds the end radius.
		if (startRadius > endRadius) {
			startRadius = endRadius;
		}

		result = (GradientFill)bkfa();
		result.SetStartOffset(new BytesUtil(startX, false, startY, false));
		result.SetEndOffset(new BytesUtil(endX, false, endY, false));
		result.SetEndScale(new KeyUtil(endRadius, false));
		result.SetStartScale(new KeyUtil(startRadius, false));
		if (!result.IsRelative() && !AffineMatrix.IsNullOrIdentity(result.ecdp())) {
			float offsetX = result.ecdp().GetOffsetX() * area.Width;
			float offsetY = result.ecdp().GetOffsetY() * area.Height;
			result.ecdp(new AffineMatrix(result.ecdp().GetM11(), result.ecdp().GetM12(), result.ecdp().GetM21(), result.ecdp().GetM22(), offsetX, offsetY));
		}

		// Reapplies the vertical squeeze undone by the Y division, creating a matrix first if none
		// is set.
		if (!(aspect == 1f) & isAbsolute) {
			if (result.ecdp() == (AffineMatrix)null) {
				result.ecdp(new AffineMatrix());
			}

			result.ecdp().Scale(1f, aspect, System.Drawing.Drawing2D.MatrixOrder.Append);
		}

		result.SetIsRelative(true);
		return result;
	}

	private bool NeedsTransform() {
		return GetStartOffset().bxfb().dhha() || GetStartOffset().bxfc().dhha() || GetEndOffset().bxfb().dhha() || GetEndOffset().bxfc().dhha() || GetEndScale
		().dhha() || GetStartScale().dhha() || !IsRelative();
	}
}
