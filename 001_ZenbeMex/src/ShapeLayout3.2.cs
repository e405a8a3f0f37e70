/*
 * Lays out and renders the text inside a TextFrameShape. RenderShape passes the frame's transform
 * to input.czke().etuq and builds the shape group. When dqgz().fepw() holds and shading options
 * exist, RenderText measures the text area, may resize the frame to fit its text through
 * ResizeToText, renders the text and figures, and clips them. Rotation offsets and compensation
 * follow, and then NodeLayoutProcessor.dxtb assembles the result. ResizeToText changes
 * textFrame.fkgs in place after saving a clone in originalTransform, and RenderShape's finally
 * block puts that clone back. Insets and paragraph border spacing are loaded lazily into
 * NaN-initialised fields and kept for the instance's life.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Drawing;
internal sealed class ShapeLayout3 : LayoutRenderer, IBuilder
{
	/// <summary>
	/// Filled from textFrame.GetTextBoxOptions() on the first GetOptions call and reused after
	/// that.
	/// </summary>
	private ShapeProperties options;
	/// <summary>
	/// Clone of textFrame.fkgs taken by ResizeToText before it changes the size. A non-null value
	/// switches CompensateRotation on, makes RenderShape offset rotation around the pre-resize
	/// centre, and is written back to fkgs in RenderShape's finally block.
	/// </summary>
	private ShapeTransform2 originalTransform;
	private readonly TextFrameShape textFrame;
	/// <summary>
	/// Handed unchanged to fkh.bhfr; the one-argument constructor sets it to false.
	/// </summary>
	private readonly bool flag;
	public ShapeLayout3(TextFrameShape textFrame) : this(textFrame, false)
	{
	}
	/// <summary>
	/// NaN marks an inset that has not been loaded yet. LoadInsets fills all four together on the
	/// first getter call.
	/// </summary>
	private float leftInset = float.NaN;
	private float topInset = float.NaN;
	private float rightInset = float.NaN;
	private float bottomInset = float.NaN;
	/// <summary>
	/// NaN until LoadParagraphSpacing fills leftBorderSpace, rightBorderSpace and minLeftIndent
	/// together.
	/// </summary>
	private float leftBorderSpace = float.NaN;
	private float rightBorderSpace = float.NaN;
	private float minLeftIndent = float.NaN;
	public ShapeLayout3(TextFrameShape textFrame, bool flag) : base(textFrame)
	{
		this.textFrame = textFrame;
		this.flag = flag;
		fill = this.textFrame.Image();
		aflo = this.textFrame.Shape();
	}
	public Drawable RenderShape(BuildInput input)
	{
		input.czke().etuq(textFrame.fkgs);
		try
		{
			ShapeOptions shapeOptions = this.CreateRenderContext(input);
			ShapeGroup group = this.ApplyContextEffects(textFrame.Run(), shapeOptions);
			IShadingOptions shading = input.czkd().brur().eiyp();
			// Text is rendered only when fepw() holds and shading options exist; fillShading is
			// built only when the frame has no font, otherwise RenderText receives null.
			if (textFrame.dqgz().fepw() && shading != null)
			{
				ZenbeMex.Shading fillShading = textFrame.Font() == null ? textFrame.Brush().aqur(shapeOptions.exdy()) : null;
				group = this.RenderText(input, fillShading, group);
			}
			else if (textFrame.GetLayoutInfo() != null && !MathUtil.efpj(textFrame.dqgu()))
			{
				// Otherwise, when the frame has layout info and MathUtil.efpj rejects dqgu(),
				// fkh.bhfr builds the group with the constructor's flag.
				group = fkh.bhfr(input, textFrame, group, flag);
			}
			this.ApplyTransforms(input.czke(), group);
			// After a resize, the saved pre-resize centre is used instead of the current
			// transform's centre.
			group = this.OffsetForRotation(group, originalTransform != null ? originalTransform.GetCenter() : textFrame.fkgs.GetCenter());
			group = this.CompensateRotation(group);
			DrawingBuilder result = NodeLayoutProcessor.dxtb(textFrame.Table(), (DrawingBuilder)group, input.czkd(), this.RenderShape((EscherShapeBase)textFrame, group, shapeOptions), textFrame.Brush().aquz(), textFrame.IsTransparentFill, textFrame.dqgz().fene());
			xrl.fbxi((Drawable)result, 12700f);
			return result;
		}
		finally
		{
			// Runs on success and on exception, so textFrame.fkgs gets its pre-resize transform
			// back even when rendering throws.
			input.czke().etuq();
			if (originalTransform != null)
			{
				textFrame.fkgs = originalTransform;
			}
		}
	}
	private ShapeGroup OffsetForRotation(ShapeGroup group, PointF center)
	{
		System.Drawing.SizeF coordSize = textFrame.dqgz().feqo();
		// With an empty coordinate size, or when feoy() is zero, no offset is needed and the group
		// comes back unwrapped.
		if (coordSize.IsEmpty || textFrame.dqgz().feoy() == 0)
		{
			return group;
		}
		ShapeGroup wrapper = new ShapeGroup(null);
		// The wrapper receives the group's bcgj() matrix and the group receives the new
		// translation, so the translation sits inside that matrix.
		wrapper.bcgj(group.bcgj());
		TransformMatrix matrix = new TransformMatrix();
		coordSize = textFrame.dqgz().feqo();
		float halfWidth = UnitConverter.dprz(coordSize.Width / 2);
		coordSize = textFrame.dqgz().feqo();
		float halfHeight = UnitConverter.dprz(coordSize.Height / 2);
		// Example: if dprz turns the half sizes into 1000 and 500 and the centre is (800, 300),
		// the offset is (200, 200). A half size that is not positive leaves that axis at zero.
		float offsetX = halfWidth > 0f ? halfWidth - center.X : 0f;
		float offsetY = halfHeight > 0f ? halfHeight - center.Y : 0f;
		matrix.elfp(offsetX, offsetY, MatrixOrder.Prepend);
		group.bcgj(matrix);
		wrapper.ahsr((Drawable)group);
		return wrapper;
	}
	/// <summary>
	/// When a quarter-rotated box has been resized, this moves content by the difference between
	/// the rotated bounds' origins before and after the resize. Without an originalTransform from
	/// ResizeToText the group is returned as it is.
	/// </summary>
	private ShapeGroup CompensateRotation(ShapeGroup group)
	{
		if (originalTransform != null && IsQuarterRotated() && HasFormField() && textFrame.dqgz().fepw())
		{
			ShapeGroup wrapper = new ShapeGroup(null);
			wrapper.bcgj(group.bcgj());
			System.Drawing.RectangleF originalBounds = new System.Drawing.RectangleF(0f, 0f, (float)originalTransform.GetWidth(), (float)originalTransform.GetHeight());
			originalBounds = GeometryHelper3.evjb(originalBounds, (float)originalTransform.GetRotation().eteo());
			ShapeTransform2 current = textFrame.fkgs;
			System.Drawing.RectangleF currentBounds = new System.Drawing.RectangleF(0f, 0f, (float)current.GetWidth(), (float)current.GetHeight());
			currentBounds = GeometryHelper3.evjb(currentBounds, (float)current.GetRotation().eteo());
			TransformMatrix matrix = new TransformMatrix();
			// Example: original rotated bounds at X = -50 and current ones at X = -80 give offsetX
			// = 30.
			float offsetX = originalBounds.X - currentBounds.X;
			float offsetY = originalBounds.Y - currentBounds.Y;
			matrix.elfp(offsetX, offsetY, MatrixOrder.Prepend);
			group.bcgj(matrix);
			wrapper.ahsr((Drawable)group);
			return wrapper;
		}
		return group;
	}
	internal static SizeF GetShapeTextSize(ZenbeMex.Drawing.ShapeBase shapeBase)
	{
		TextFrameShape frame = shapeBase.feqe() as TextFrameShape;
		if (frame == (System.Object)null)
		{
			return System.Drawing.SizeF.Empty;
		}
		// Builds a layout for the shape's text frame only to measure it; a shape whose feqe() is
		// not a TextFrameShape yields SizeF.Empty.
		ShapeLayout3 layout = new ShapeLayout3(frame);
		return layout.GetTextSize(layout.GetTextArea());
	}
	private ShapeGroup RenderText(BuildInput input, Shading fillShading, ShapeGroup group)
	{
		// When the run's bvsm() rectangle is empty, there is no area to render into, so the group
		// is returned untouched.
		if (textFrame.Run().bvsm().IsEmpty)
		{
			return group;
		}
		ShapeGroup textGroup;
		IShadingOptions shading = input.czkd().brur().eiyp();
		System.Drawing.RectangleF textArea = this.GetTextArea();
		PathFigure[] figures;
		bool oddFigures;
		float width, height;
		System.Drawing.SizeF textSize;
		object color;
		HitTestElement hitTest;
		System.Drawing.SizeF areaSize = GetTextSize(textArea);
		figures = this.BuildFigures(input, textArea);
		// The figure count picks the path. An odd count skips shading.Render below and sends the
		// figures to ShadedShapeRenderer. An even count, zero included, uses shading.Render and
		// ShapeLayoutBuilder2.
		oddFigures = figures.Length % 2 != 0;
		// Visibility is on for unwrapped frames or odd figure counts. The area's width and height
		// go in through SetBlur and SetOpacity and are read back through GetBlur and GetOpacity
		// after ResolveColor.
		shading.SetVisible(IsWrapNone() || oddFigures);
		shading.SetBlur(areaSize.Width);
		shading.SetOpacity(areaSize.Height);
		color = shading.ResolveColor((ITextBoxFormat)(ZenbeMex.Drawing.Shape)textFrame.dqgz());
		// A null colour stops rendering only when dqgz() has no child nodes; when it has children,
		// rendering goes on with a null colour.
		if ((System.Object)color == (System.Object)null)
		{
			if ((System.Object)textFrame.dqgz().GetChildNodes(NodeType.Any, false) == (System.Object)null || textFrame.dqgz().GetChildNodes(NodeType.Any, false).Count == 0)
			{
				return group;
			}
		}
		width = UnitConverter.dprz(shading.GetBlur());
		height = UnitConverter.dprz(shading.GetOpacity());
		textSize = new System.Drawing.SizeF(width, height);
		textGroup = (ShapeGroup)null;
		System.Drawing.RectangleF figureBounds = System.Drawing.RectangleF.Empty;
		// Unwrapped frames and frames with a form field are resized to the text, with width and
		// height swapped first for vertical text. The text area, figures and area size are then
		// recomputed, because the frame's size has changed.
		if (IsWrapNone() || HasFormField())
		{
			textSize = IsVerticalText() ? new System.Drawing.SizeF(height, width) : textSize;
			group = this.ResizeToText(input, textSize);
			textArea = this.GetTextArea();
			figures = this.BuildFigures(input, textArea);
			areaSize = GetTextSize(textArea);
		}
		if (!oddFigures)
		{
			bool isWordArtVertical = GetOptions().TextOrientation() == ShapeTextOrientation.WordArtVerticalRightToLeft || GetOptions().TextOrientation() == ShapeTextOrientation.WordArtVertical;
			textGroup = shading.Render(color, new System.Drawing.SizeF(shading.GetBlur(), shading.GetOpacity()), areaSize.Height, fillShading, isWordArtVertical);
			textGroup = (ShapeGroup)textGroup.aaec(new System.Collections.Generic.Dictionary<object, object>());
			textGroup = this.PositionText(input, width, height, textGroup);
		}
		textGroup = this.RenderFigures(input, fillShading, textArea, figures, textGroup, figureBounds);
		// When DrawingBuilder.ahsr reports true for the text group, the frame group is returned
		// without any text added.
		if (DrawingBuilder.ahsr((DrawingBuilder)textGroup))
		{
			return group;
		}
		textGroup = this.ApplyGeometry(input, textSize, textGroup);
		// On the figures-only path PositionText did not run, so its flipped transform is applied
		// here instead.
		if (oddFigures)
		{
			this.ApplyTransformWithFlip(input.czke(), textGroup, true);
		}
		// The text is wrapped in a HitTestElement built from LineStyle2 value 32768 before it
		// joins the frame group.
		hitTest = new HitTestElement((LineStyle2)32768);
		hitTest.ahsr((Drawable)textGroup);
		group.ahsr((Drawable)hitTest);
		return group;
	}
	private ShapeGroup ApplyGeometry(BuildInput input, System.Drawing.SizeF size, ShapeGroup group)
	{
		// The geometry shape is added only for options that are not horizontal and whose geometry
		// and outline pass qlk.dpxe. It is centred on the middle of size, so a size of 400 by 200
		// gives a centre of (200, 100).
		if (GetOptions().Geometry() != null && !GetOptions().IsHorizontal() && qlk.dpxe(GetOptions().Geometry(), GetOptions().Outline()))
		{
			System.Drawing.PointF center = new System.Drawing.PointF(size.Width / 2, size.Height / 2);
			group = (ShapeGroup)NodeLayoutProcessor.dxtb((ContainerNode)null, (DrawingBuilder)group, input.czkd(), this.CreateRenderedShape((EscherShapeBase)textFrame, center, center, GetOptions().Geometry(), GetOptions().Outline(), (ShapeOptions)null), textFrame.Brush().aquz(), textFrame.IsTransparentFill, textFrame.dqgz().fene());
		}
		return group;
	}
	private ShapeGroup RenderFigures(BuildInput input, Shading fillShading, RectangleF textArea, PathFigure[] figures, ShapeGroup textGroup, RectangleF bounds)
	{
		// Without figures, or with an empty text area, nothing is drawn and the incoming group is
		// passed through, which is null on the odd-count path.
		if (figures.Length == 0)
		{
			return textGroup;
		}
		if (textArea.IsEmpty)
		{
			return textGroup;
		}
		FontResolver2 fontResolver = input.czkd().fjum.fclc();
		ILogSink logSink = input.czkd().bruo();
		if (figures.Length % 2 != 0)
		{
			textGroup = ShadedShapeRenderer.Render(textFrame, figures, fillShading, textArea, fontResolver, logSink);
		}
		else
		{
			textGroup = ShapeLayoutBuilder2.Build(textGroup, figures, bounds, (IFontFactory)fontResolver, logSink);
		}
		// Both branches finish by wrapping the group in the run format effect.
		textGroup = RunFormatEffect.CreateRunEffect(textGroup, input, textFrame);
		return textGroup;
	}
	private PathFigure[] BuildFigures(BuildInput input, System.Drawing.RectangleF area)
	{
		DrawingShape drawing;
		ShapeOptions context;
		List<PathFigure> figures = new List<PathFigure>();
		// The context's width and height are passed through cbur to the shadow's eoak() object
		// before any contour is built.
		context = this.BuildRenderContext(area.Size, input, (ITextMeasurer2)textFrame.GetTextBoxOptions().Shadow().eoak());
		textFrame.GetTextBoxOptions().Shadow().eoak().cbur(context.GetWidth(), context.GetHeight());
		TransformMatrix offset = new TransformMatrix();
		// Every drawing is translated by the text area's top-left corner, so the figures are
		// placed relative to that area.
		offset.elfp(area.Left, area.Top, MatrixOrder.Prepend);
		foreach (ContourItem item in textFrame.GetTextBoxOptions().Shadow().eoal())
		{
			drawing = ContentBuilder.Build(item, (ITextMeasure)context);
			drawing = ShapeFactory3.evfl(drawing, true);
			drawing.dbyc(offset);
			// Only drawings whose dbye().aehc() equals 1 contribute, each adding the first entry
			// of aeha(). The array can therefore be shorter than the contour list.
			if (drawing.dbye().aehc() == 1)
			{
				figures.Add(drawing.dbye().aeha()[0]);
			}
		}
		return figures.ToArray();
	}
	private ShapeGroup PositionText(BuildInput input, float width, float height, ShapeGroup textGroup)
	{
		ScalingVisitor scaler = new ScalingVisitor();
		scaler.ScaleByRatio((Drawable)textGroup, (ContextOptions2)1, (ContextOptions2)12700);
		TransformMatrix matrix = new TransformMatrix();
		// Rotates by the text angle about the centre of the width-by-height box. The rotated
		// bounds of that box then decide the offset into the text area, which is appended so that
		// it applies after the rotation.
		matrix.elfp(GetTextAngle(), new System.Drawing.PointF(width / 2f, height / 2f), MatrixOrder.Prepend);
		ShapeGroup clipped;
		System.Drawing.RectangleF textArea = this.GetTextArea();
		System.Drawing.RectangleF rotatedBounds = matrix.elfp(new System.Drawing.RectangleF(0f, 0f, width, height));
		PointF offset = this.GetTextOffset(rotatedBounds, textArea);
		matrix.elfp(offset.X, offset.Y, MatrixOrder.Append);
		// An existing group transform is kept and the new matrix is appended to it; a missing one
		// is simply set.
		if (textGroup.bcgj() == (TransformMatrix)null)
		{
			textGroup.bcgj(matrix);
		}
		else
		{
			textGroup.bcgj().elfp(matrix, MatrixOrder.Append);
		}
		textGroup.bcgk((PathData)null);
		clipped = ClipText(textGroup);
		// The flip is requested only when the options are not horizontal.
		this.ApplyTransformWithFlip(input.czke(), clipped, !GetOptions().IsHorizontal());
		return clipped;
	}
	private ShapeGroup ClipText(ShapeGroup group)
	{
		// Splits at LineStyle2 value 64 into content and a marked part, then splits the content at
		// value 262144 to separate overflow. Content is clipped to GetClipArea. The marked part is
		// clipped to the content bounds when the frame has a non-zero rotation and to the text
		// area otherwise. Overflow is clipped to the content bounds.
		ShapeGroup[] parts = NodeSplitVisitor.SplitAtMarkers(group, (LineStyle2)64);
		ShapeGroup content = parts[0];
		ShapeGroup result;
		ShapeGroup marked = parts[1];
		ShapeGroup[] split = NodeSplitVisitor.SplitAtMarkers(content, (LineStyle2)262144);
		ShapeGroup overflow = split[1];
		content = split[0];
		System.Drawing.RectangleF contentBounds;
		System.Drawing.RectangleF clipArea = GetClipArea();
		result = ClipTo(content, clipArea);
		contentBounds = GetContentBounds();
		if (marked != null)
		{
			System.Drawing.RectangleF markedClip = System.Math.Abs(textFrame.fkgs.GetRotation().eteo()) > 0d ? contentBounds : this.GetTextArea();
			result.ahsr((Drawable)ClipTo(marked, markedClip));
		}
		if (overflow != null)
		{
			result.ahsr((Drawable)ClipTo(overflow, contentBounds));
		}
		return result;
	}
	private static ShapeGroup ClipTo(ShapeGroup group, RectangleF clip)
	{
		ShapeGroup wrapper = CreateClipGroup(clip);
		wrapper.ahsr((Drawable)group);
		return wrapper;
	}
	private static ShapeGroup CreateClipGroup(RectangleF clip)
	{
		ShapeGroup group = new ShapeGroup(null);
		// The clip rectangle becomes the group's path through PathData.aegy, and the wrapped child
		// is drawn inside it.
		group.bcgk(PathData.aegy(clip));
		return group;
	}
	private System.Drawing.PointF GetTextOffset(RectangleF textBounds, RectangleF area)
	{
		bool negativeAngle = GetTextAngle() < 0f;
		PointF offset;
		OpaqueBand flow = GetOptions().TextFlow();
		// The text flow chooses the anchor. LEFT centres text that fits and sends overflowing text
		// to the start, or to the end for WordArt vertical. RIGHT_LEFT uses the end when the text
		// fits and the start when it overflows, both swapped for WordArt vertical. TOP and all
		// other values use the start, or the end for WordArt vertical.
		switch (flow)
		{
		case OpaqueBand.LEFT:
			if (Overflows(textBounds, area))
			{
				if (!IsWordArtVertical())
				{
					return GetStartOffset(textBounds, area);
				}
				return GetEndOffset(textBounds, area);
			}
			return GetCenterOffset(textBounds, area);
		case OpaqueBand.RIGHT_LEFT:
			if (Overflows(textBounds, area))
			{
				offset = IsWordArtVertical() ? GetEndOffset(textBounds, area) : GetStartOffset(textBounds, area);
			}
			else
			{
				offset = IsWordArtVertical() ? GetStartOffset(textBounds, area) : GetEndOffset(textBounds, area);
			}
			// For a negative text angle, X is kept and Y is taken from the start offset.
			if (negativeAngle)
			{
				PointF start = GetStartOffset(textBounds, area);
				offset = new System.Drawing.PointF(offset.X, start.Y);
			}
			return offset;
		case OpaqueBand.TOP:
		default:
			PointF topOffset = IsWordArtVertical() ? GetEndOffset(textBounds, area) : GetStartOffset(textBounds, area);
			// For a negative text angle, Y is taken from the end offset instead.
			if (negativeAngle)
			{
				PointF end = GetEndOffset(textBounds, area);
				topOffset = new PointF(topOffset.X, end.Y);
			}
			return topOffset;
		}
	}
	private System.Drawing.PointF GetStartOffset(RectangleF textBounds, RectangleF area)
	{
		// Cancels the bounds' own origin and moves it to the area's top-left. When efpg matches
		// the angle to 90, X moves to the right edge; when it matches -90, Y moves to the bottom
		// edge. Example: bounds (-10, -20, 50, 30) in area (100, 200, 80, 60) give (110, 220) at 0
		// degrees, and at 90 degrees X becomes 110 + 30 = 140.
		float y = -textBounds.Y;
		float x = -textBounds.X;
		y += area.Top;
		x += area.Left;
		if (MathUtil.efpg(GetTextAngle(), 90f))
		{
			x += area.Width - textBounds.Width;
		}
		if (MathUtil.efpg(GetTextAngle(), -90f))
		{
			y += area.Height - textBounds.Height;
		}
		return new System.Drawing.PointF(x, y);
	}
	private System.Drawing.PointF GetEndOffset(RectangleF textBounds, RectangleF area)
	{
		float y = -textBounds.Y;
		float x = -textBounds.X;
		// Aligns the bottom of the bounds with the bottom of the area; at -90 degrees the right
		// edge is used as well.
		y += area.Top + (area.Height - textBounds.Height);
		x += area.Left;
		if (MathUtil.efpg(GetTextAngle(), -90f))
		{
			x += area.Width - textBounds.Width;
		}
		return new System.Drawing.PointF(x, y);
	}
	private System.Drawing.PointF GetCenterOffset(RectangleF textBounds, RectangleF area)
	{
		float y = -textBounds.Y;
		float x = -textBounds.X;
		// Vertical text is centred across the width and placed at the top, or at the bottom for
		// -90 degrees. Horizontal text is centred in height at the left. Example: an area 80 wide
		// with bounds 50 wide puts X at area.Left + 15.
		if (IsVerticalText())
		{
			x += area.Left + (area.Width - textBounds.Width) / 2;
			y += area.Top;
			if (MathUtil.efpg(GetTextAngle(), -90f))
			{
				y += area.Height - textBounds.Height;
			}
		}
		else
		{
			x += area.Left;
			y += area.Top + (area.Height - textBounds.Height) / 2;
		}
		return new System.Drawing.PointF(x, y);
	}
	private ShapeGroup ResizeToText(BuildInput input, SizeF textSize)
	{
		// Saved before any change, because the transform below is textFrame.fkgs itself and is
		// resized in place.
		originalTransform = textFrame.fkgs.Clone();
		ShapeTransform2 transform;
		bool growWidth, growHeight;
		double newWidth, newHeight;
		ShapeGroup group;
		double extraWidth, extraHeight;
		ShapeOptions context;
		System.Drawing.RectangleF textArea = this.GetTextArea();
		System.Drawing.SizeF scale = LayoutRenderer.ComputeGroupScale(textFrame.dqgz());
		transform = textFrame.fkgs;
		// Extra space is the scaled frame size minus the text area and is added back to the text
		// size. Example: frame width 1000 at scale 1 with a 900-wide text area gives 100 extra, so
		// text 1500 wide yields a new width of 1600.
		extraWidth = (float)(transform.GetWidth() * scale.Width - textArea.Width);
		extraHeight = (float)(transform.GetHeight() * scale.Height - textArea.Height);
		// For horizontal text, no wrapping grows the width and a form field grows the height;
		// vertical text swaps these two.
		if (IsVerticalText())
		{
			growWidth = HasFormField();
			growHeight = IsWrapNone();
		}
		else
		{
			growWidth = IsWrapNone();
			growHeight = HasFormField();
		}
		newWidth = growWidth ? (textSize.Width + extraWidth) / scale.Width : transform.GetWidth();
		newHeight = growHeight ? (textSize.Height + extraHeight) / scale.Height : transform.GetHeight();
		// For quarter-rotated horizontal text the new sizes are stored swapped, so the new width
		// lands on the transform's height.
		if (IsQuarterRotated() && !IsVerticalText())
		{
			transform.SetWidth(newHeight);
			transform.SetHeight(newWidth);
		}
		else
		{
			transform.SetWidth(newWidth);
			transform.SetHeight(newHeight);
		}
		if (!GetOptions().IsHorizontal())
		{
			// Options that are not horizontal re-centre the resized transform from the original
			// rotation.
			this.AdjustCenter(0f, 0f, transform);
		}
		// Calls the argument-less etuq and then passes the resized fkgs, the same pairing
		// RenderShape uses, so the group below is rebuilt against the new size.
		input.czke().etuq();
		input.czke().etuq(textFrame.fkgs);
		context = this.CreateRenderContext(input);
		group = this.ApplyContextEffects(textFrame.Run(), context);
		this.UpdateLayoutBounds(input, group);
		return group;
	}
	private void UpdateLayoutBounds(BuildInput input, ShapeGroup group)
	{
		ShapeGroup copy = (ShapeGroup)group.aaec(new System.Collections.Generic.Dictionary<object, object>());
		// Transforms are applied only to frames that are not rotated text; rotation compensation
		// follows in either case.
		if (!textFrame.IsRotatedText())
		{
			this.ApplyTransforms(input.czke(), copy);
		}
		copy = this.CompensateRotation(copy);
		System.Drawing.RectangleF bounds = new BoundsCalculator().dtwu(copy);
		// Unless the pen's fill kind is CENTER, the bounds shrink by half the pen width on every
		// side; for example, an arik() of 2540 deflates each side by 1270.
		if (textFrame.Pen().arij().aquz() != FillKind.CENTER)
		{
			float inflateX, inflateY = inflateX = -(float)textFrame.Pen().arik() / 2f;
			bounds.Inflate(inflateX, inflateY);
		}
		// Stored through ebaw after dpru conversion; for quarter rotation, the stored rectangle is
		// then turned 90 degrees with evjb.
		textFrame.GetLayoutInfo().ebaw(new System.Drawing.RectangleF((float)UnitConverter.dpru(bounds.X), (float)UnitConverter.dpru(bounds.Y), (float)UnitConverter.dpru(bounds.Width), (float)UnitConverter.dpru(bounds.Height)));
		if (IsQuarterRotated())
		{
			textFrame.GetLayoutInfo().ebaw(GeometryHelper3.evjb(textFrame.GetLayoutInfo().ebba(), 90f));
		}
	}
	private void AdjustCenter(float y, float x, ShapeTransform2 transform)
	{
		// Chooses the centre from the original rotation after efpj. At 270, it uses the original
		// half sizes. At 90, it uses new height / 2 and (original width - original height + new
		// height) / 2, so 400 by 200 resized to height 300 gives (250, 150). At 45, Y is the
		// negative new height. Any other angle keeps the passed (0, 0).
		double rotation = originalTransform.GetRotation().eteo();
		rotation = MathUtil.efpj(rotation);
		float centerY = y;
		float centerX = x;
		if (MathUtil.efpg(rotation, 270d))
		{
			centerY = (float)(originalTransform.GetHeight() / 2.0);
			centerX = (float)(originalTransform.GetWidth() / 2.0);
		}
		else if (MathUtil.efpg(rotation, 90d))
		{
			centerY = (float)(transform.GetHeight() / 2.0);
			centerX = (float)(originalTransform.GetWidth() - originalTransform.GetHeight() + transform.GetHeight()) / 2f;
		}
		else if (MathUtil.efpg(rotation, 45d))
		{
			centerY = (float)(-transform.GetHeight());
			centerX = (float)(originalTransform.GetWidth() - originalTransform.GetHeight() - transform.GetHeight()) / 2f;
		}
		System.Drawing.PointF center = new System.Drawing.PointF(centerX, centerY);
		transform.SetCenter(center);
	}
	private bool Overflows(RectangleF textBounds, RectangleF area)
	{
		// Horizontal text overflows in height, vertical text in width.
		if (!IsVerticalText())
		{
			return textBounds.Height > area.Height;
		}
		return textBounds.Width > area.Width;
	}
	private System.Drawing.SizeF GetTextSize(RectangleF area)
	{
		// Vertical text swaps width and height before both are converted with dpru.
		float width = IsVerticalText() ? area.Height : area.Width;
		float height = IsVerticalText() ? area.Width : area.Height;
		return new System.Drawing.SizeF((float)UnitConverter.dpru(width), (float)UnitConverter.dpru(height));
	}
	private System.Drawing.RectangleF GetTextArea()
	{
		RectangleF area = GetContentBounds();
		area = Deflate(area, GetLeftInset(), GetTopInset(), GetRightInset(), GetBottomInset());
		// When deflating by the insets leaves the width below dprh(1), negative widths included,
		// it is raised to that value.
		float minWidth = UnitConverter.dprh(1);
		if (area.Width < minWidth)
		{
			area = new System.Drawing.RectangleF(area.X, area.Y, minWidth, area.Height);
		}
		return area;
	}
	private System.Drawing.RectangleF GetClipArea()
	{
		RectangleF area = GetContentBounds();
		float minWidth;
		float lineWidth = GetLineWidth();
		float shift;
		// For line widths under 12700, and only when the document's fcyf().bydq.figy() is false,
		// the area grows by half the line width on each side.
		bool notCompatible = !textFrame.dqgz().Document.fcyf().bydq.figy();
		if (lineWidth < 12700f & notCompatible)
		{
			area = Deflate(area, -lineWidth / 2);
		}
		// Vertical text keeps the left and right insets and grows top and bottom by the border
		// spaces. Horizontal text grows left and right by the border spaces and keeps the top and
		// bottom insets.
		area = IsVerticalText() ? Deflate(area, GetLeftInset(), -GetLeftBorderSpace(), GetRightInset(), -GetRightBorderSpace()) : Deflate(area, -GetLeftBorderSpace(), GetTopInset(), -GetRightBorderSpace(), GetBottomInset());
		minWidth = UnitConverter.dprh(2);
		// When the right edge minus the left inset falls below dprh(2) plus the right inset, the
		// area is rebuilt at x = leftInset - min/2 with width min + rightInset.
		if (area.X + area.Width - GetLeftInset() < minWidth + GetRightInset())
		{
			float x = GetLeftInset() - minWidth / 2;
			float width = minWidth + GetRightInset();
			area = new System.Drawing.RectangleF(x, area.Y, width, area.Height);
		}
		// A negative minimum left indent widens the clip. Vertical text grows upward by at most
		// the left inset, so an indent of -300 with an inset of 200 shifts by 200. Horizontal text
		// grows leftward only if X stays non-negative.
		if (GetMinLeftIndent() < 0f)
		{
			if (IsVerticalText())
			{
				shift = System.Math.Min(System.Math.Abs(GetMinLeftIndent()), GetLeftInset());
				area = new System.Drawing.RectangleF(area.X, area.Y - shift, area.Width, area.Height + shift);
			}
			else if (area.X + GetMinLeftIndent() >= 0f)
			{
				area = new System.Drawing.RectangleF(area.X + GetMinLeftIndent(), area.Y, area.Width - GetMinLeftIndent(), area.Height);
			}
		}
		return area;
	}
	private System.Drawing.RectangleF GetContentBounds()
	{
		RectangleF bounds;
		float lineWidth = GetLineWidth();
		DocumentModel model;
		float halfLine, scaleX, scaleY;
		System.Drawing.SizeF scale = LayoutRenderer.ComputeGroupScale(textFrame.dqgz());
		RectangleF modelBounds;
		// The frame size dqgu() by dqgv() is scaled by the group scale and passed to the run model
		// through cbur. The model's bvsm() then supplies the bounds, or the full size when it is
		// empty.
		System.Drawing.SizeF size = new System.Drawing.SizeF(textFrame.dqgu() * scale.Width, textFrame.dqgv() * scale.Height);
		model = textFrame.Run().bvsh();
		model.bvsi().cbur(size.Width, size.Height);
		modelBounds = model.bvsm();
		bounds = modelBounds.IsEmpty ? new System.Drawing.RectangleF(0f, 0f, size.Width, size.Height) : model.bvsm();
		// When efpi is false for the line width, the bounds lose half a line on each side. If that
		// empties them, a rectangle inset by half a line from the full size is used instead.
		if (!MathUtil.efpi(lineWidth))
		{
			halfLine = lineWidth / 2f;
			bounds = Deflate(bounds, halfLine);
			if (bounds.IsEmpty)
			{
				bounds = new System.Drawing.RectangleF(halfLine, halfLine, size.Width - lineWidth, size.Height - lineWidth);
			}
		}
		if (IsQuarterRotated())
		{
			bounds = GeometryHelper3.evjb(bounds, 90f);
		}
		// Mirrors the bounds about the frame centre: translate the centre to the origin, scale
		// flipped axes by -1, then translate back. Example: a frame 100 wide with bounds at X 10,
		// width 20, flipped horizontally, gives X 70.
		if (IsFlippedHorizontally() || IsFlippedVertically())
		{
			PointF center = new System.Drawing.PointF(size.Width / 2f, size.Height / 2f);
			TransformMatrix flip = new TransformMatrix();
			flip.elfp(-center.X, -center.Y, MatrixOrder.Append);
			scaleX = IsFlippedHorizontally() ? -1f : 1f;
			scaleY = IsFlippedVertically() ? -1f : 1f;
			flip.elfq(scaleX, scaleY, MatrixOrder.Append);
			flip.elfp(center.X, center.Y, MatrixOrder.Append);
			bounds = flip.elfp(bounds);
		}
		return bounds;
	}
	private float GetLineWidth()
	{
		// Truncates the pen width down to a multiple of 1270, so 3000 gives 2540 and anything
		// under 1270 gives 0.
		return (int)((float)textFrame.Pen().arik() / 1270f) * 1270;
	}
	private static System.Drawing.RectangleF Deflate(RectangleF rect, float amount)
	{
		float left = amount;
		float top = amount;
		float right = amount;
		float bottom = amount;
		return Deflate(rect, left, top, right, bottom);
	}
	/// <summary>
	/// Positive amounts shrink a side and negative amounts grow it. When the sides cross, FromLTRB
	/// yields a negative width or height.
	/// </summary>
	private static System.Drawing.RectangleF Deflate(RectangleF rect, float left, float top, float right, float bottom)
	{
		float newLeft = rect.Left + left;
		float newTop = rect.Top + top;
		float newRight = rect.Right - right;
		float newBottom = rect.Bottom - bottom;
		return System.Drawing.RectangleF.FromLTRB(newLeft, newTop, newRight, newBottom);
	}
	private float GetLeftInset()
	{
		if (float.IsNaN(leftInset))
		{
			LoadInsets();
		}
		return leftInset;
	}
	private float GetTopInset()
	{
		if (float.IsNaN(topInset))
		{
			LoadInsets();
		}
		return topInset;
	}
	private float GetRightInset()
	{
		if (float.IsNaN(rightInset))
		{
			LoadInsets();
		}
		return rightInset;
	}
	private float GetBottomInset()
	{
		if (float.IsNaN(bottomInset))
		{
			LoadInsets();
		}
		return bottomInset;
	}
	private void LoadInsets()
	{
		// Under quarter rotation, each inset takes the next margin round: left takes top, top
		// takes right, right takes bottom, and bottom takes left.
		if (IsQuarterRotated())
		{
			leftInset = GetOptions().MarginTop();
			topInset = GetOptions().MarginRight();
			rightInset = GetOptions().MarginBottom();
			bottomInset = GetOptions().MarginLeft();
			return;
		}
		leftInset = GetOptions().MarginLeft();
		topInset = GetOptions().MarginTop();
		rightInset = GetOptions().MarginRight();
		bottomInset = GetOptions().MarginBottom();
	}
	private float GetLeftBorderSpace()
	{
		if (float.IsNaN(leftBorderSpace))
		{
			LoadParagraphSpacing();
		}
		return leftBorderSpace;
	}
	private float GetRightBorderSpace()
	{
		if (float.IsNaN(rightBorderSpace))
		{
			LoadParagraphSpacing();
		}
		return rightBorderSpace;
	}
	private float GetMinLeftIndent()
	{
		if (float.IsNaN(minLeftIndent))
		{
			LoadParagraphSpacing();
		}
		return minLeftIndent;
	}
	private void LoadParagraphSpacing()
	{
		// Zeroed first so that all three are marked as loaded even when fepw() is false and the
		// loop never runs.
		leftBorderSpace = 0f;
		rightBorderSpace = 0f;
		minLeftIndent = 0f;
		if (!textFrame.dqgz().fepw())
		{
			return;
		}
		NodeCollection paragraphs = textFrame.dqgz().GetChildNodes(NodeType.Paragraph, false);
		ZenbeMex.Border leftBorder, rightBorder;
		bool hasLeftBorder = false;
		bool hasRightBorder = false;
		foreach (Paragraph paragraph in paragraphs)
		{
			leftBorder = paragraph.fhfa().emmm();
			if (leftBorder.IsVisible)
			{
				hasLeftBorder = true;
				// Each side keeps the largest value, over visible borders, of DistanceFromText
				// plus half of fcjj(), converted with dprz.
				leftBorderSpace = System.Math.Max(leftBorderSpace, (float)UnitConverter.dprz(leftBorder.DistanceFromText + leftBorder.fcjj() / 2f));
			}
			rightBorder = paragraph.fhfa().emmo();
			if (rightBorder.IsVisible)
			{
				hasRightBorder = true;
				rightBorderSpace = System.Math.Max(rightBorderSpace, (float)UnitConverter.dprz(rightBorder.DistanceFromText + rightBorder.fcjj() / 2f));
			}
			// Keeps the most negative dprd-converted emlb() value; starting from zero, it never
			// rises above zero.
			minLeftIndent = System.Math.Min(minLeftIndent, (float)UnitConverter.dprd(paragraph.fhfa().emlb()));
		}
		// A negative text angle swaps the two sides before the border allowance is added.
		if (GetTextAngle() < 0f)
		{
			float swap = leftBorderSpace;
			leftBorderSpace = rightBorderSpace;
			rightBorderSpace = swap;
		}
		// Any visible border on a side adds 25400 to that side's space, after the swap.
		if (hasLeftBorder)
		{
			leftBorderSpace += 25400f;
		}
		if (hasRightBorder)
		{
			rightBorderSpace += 25400f;
		}
	}
	private bool IsWrapNone()
	{
		return textFrame.IsWrapNone();
	}
	private bool HasFormField()
	{
		return textFrame.HasFormField();
	}
	private bool IsFlippedHorizontally()
	{
		return textFrame.asam() == ZenbeMex.Drawing.FlipOrientation.Horizontal || textFrame.asam() == ZenbeMex.Drawing.FlipOrientation.Both;
	}
	private bool IsFlippedVertically()
	{
		return textFrame.asam() == ZenbeMex.Drawing.FlipOrientation.Vertical || textFrame.asam() == ZenbeMex.Drawing.FlipOrientation.Both;
	}
	private bool IsQuarterRotated()
	{
		// Requires horizontal options and a quarter-turn feoy(). The inset swap, the bounds
		// rotation and the swapped resize all depend on this result.
		return GetOptions().IsHorizontal() && ShapeTransformer.IsQuarterTurned((float)textFrame.dqgz().feoy());
	}
	private bool IsVerticalText()
	{
		ShapeTextOrientation orientation = GetOptions().TextOrientation();
		// True for orientation values 1 through 6. Subtracting one and comparing unsigned also
		// rejects negative values in the same test.
		if ((int)orientation != 0 && (uint)((int)orientation - 1) <= 5u)
		{
			return true;
		}
		return false;
	}
	private bool IsWordArtVertical()
	{
		return GetOptions().TextOrientation() == ShapeTextOrientation.WordArtVertical || GetOptions().TextOrientation() == ShapeTextOrientation.WordArtVerticalRightToLeft;
	}
	private float GetTextAngle()
	{
		// These angles drive the offset choice, the border-space swap and the rotation in
		// PositionText.
		switch (GetOptions().TextOrientation())
		{
		case ShapeTextOrientation.Downward:
		case ShapeTextOrientation.VerticalFarEast:
			return 90f;
		case ShapeTextOrientation.Upward:
			return -90f;
		case ShapeTextOrientation.WordArtVertical:
		case ShapeTextOrientation.WordArtVerticalRightToLeft:
			return 90f;
		case ShapeTextOrientation.VerticalRotatedFarEast:
			return -90f;
		case ShapeTextOrientation.Horizontal:
		default:
			return 0f;
		}
	}
	private ShapeProperties GetOptions()
	{
		if (options == (System.Object)null)
		{
			options = textFrame.GetTextBoxOptions();
		}
		return options;
	}
}
