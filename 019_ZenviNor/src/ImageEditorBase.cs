/*
 * Abstract drawing context that keeps one editor's state: a frame given by two corners, content
 * and view sizes, pixel scales, crop scales, two pens, the current fill element and a sampled
 * palette curve. Most members only get or set one field, but several derive geometry: Relayout
 * turns content size and pixel scale into view bounds, and AddClosedCurve, PushClip and PopClip
 * move the frame or set crop scales. AddClosedCurve then calls RefreshScale, which rescales
 * samples, the element and the canvas by how much the frame changed. SetPixelFormat builds the
 * current element from a kind code, and SaveState writes a range and mode into a glyph from
 * pointerMode and SelectedIndex. The constructor runs InitializeDefaults first, and RefreshScale
 * needs a canvas from SetCanvas.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal abstract class ImageEditorBase<T0, T1>
	:
	IGraphicsContext
{
	/// <summary>
	/// Cleared by SetScaleY; subclasses read and set it through the protected accessors.
	/// </summary>
	private bool layoutDirty = false;

	/// <summary>
	/// Cleared by SetOpacity; subclasses read and set it through the protected accessors.
	/// </summary>
	private bool scaleDirty = false;

	private IDocumentState state;

	protected internal Transform2 auxTransform = new Transform2();

	internal int LayoutMode = 0;

	public FloatRect CropRect;

	public FloatRect ViewBounds;

	public Offset2D FrameStart;

	public Offset2D FrameEnd;

	public Offset2D BottomLeft;

	public Offset2D TopRight;

	internal FloatRect ClipRect;

	/// <summary>
	/// Masks keyed by id; DrawImage fills it and SetPixelFormat looks masks up here by the size
	/// argument.
	/// </summary>
	protected internal IDictionary<int, BitmapMask> Shapes = new Dictionary<int, BitmapMask>();

	internal T0 Value;

	internal FilterSettings cropSource;

	internal bool SnapFlag = true;

	internal SampledCurve Manager;

	internal ColorFill defaultFill;

	internal ElementBase4 currentElement;

	internal int pointerMode = 0;

	internal int SelectedIndex = 0;

	internal Offset2D origin;

	internal CurveSettings textFormat;

	/// <summary>
	/// Backup of the previous text format, which SetTextFormat can restore; many setters below
	/// clear it, which ends any pending restore.
	/// </summary>
	public CurveSettings ElementClone;

	internal RenderOptions2 textAlign;

	private FontGlyph primaryPen;

	private FontGlyph secondaryPen;

	internal char fillChar;

	internal Offset2D AnchorPt;

	public Offset2D AnchorSnapshot;

	internal float offsetX;

	internal float offsetY;

	internal float halfExtent;

	/// <summary>
	/// The value -1 marks a size as not set; Relayout skips the pixel scale adjustment while ViewW
	/// or ViewH is still -1.
	/// </summary>
	internal float ContentW = -1f;

	internal float ContentH = -1f;

	internal float ViewW = -1f;

	internal float ViewH = -1f;

	protected internal TextLayoutEngine2 canvas;

	internal Offset2D OriginPt;

	internal int qualityLevel;

	internal float pixelScaleX;

	internal float pixelScaleY;

	internal float scaleX2 = 1f;

	internal float scaleY2 = 1f;

	internal bool isItalic;

	internal bool isFilled;

	internal bool isStroked;

	internal bool isClosed;

	internal bool DirtyFlag;

	internal bool isAntialiased;

	protected internal bool reservedFlag = false;

	protected internal bool isBold = true;

	/// <summary>
	/// NotifyTool treats 252 as the layer value that leaves an element untouched.
	/// </summary>
	protected internal int layerIndex = 252;

	internal ShadingState transform;

	protected internal IList<T1> items;

	protected internal IList<T0> Keys;

	/// <summary>
	/// Defaults are built before the static curve settings cache is rebuilt, so the instance is
	/// ready when that call runs.
	/// </summary>
	public ImageEditorBase(IDocumentState documentState)
	{
		state = documentState;
		InitializeDefaults();
		CurveSettings.RebuildCache();
	}

	/// <summary>
	/// Rebuilds the default state; it runs from the constructor and again from BeginFigure,
	/// replacing Shapes, items, the fill element and the palette, but Keys is created only when it
	/// is still null.
	/// </summary>
	private void InitializeDefaults()
	{
		defaultFill = new ColorFill();
		currentElement = defaultFill;
		// One palette object is handed to both Manager and transform, so both start on the same
		// color table.
		ColorTableBase palette = new StandardPalette();
		Manager = new SampledCurve(palette);
		transform = new ShadingState(1);
		transform.SetShape(palette);
		origin = new Offset2D(0f, 0f);
		textAlign = new RenderOptions2();
		// Both scales start positive with the same constant; SetLayoutMode can later make the Y
		// scale negative.
		pixelScaleX = 0.070866145f;
		pixelScaleY = 0.070866145f;
		Shapes = new Dictionary<int, BitmapMask>();
		items = new List<T1>();
		if (Keys == null)
		{
			Keys = new List<T0>();
		}
	}

	public abstract ITextRenderer GetPathData();

	public virtual bool IsActive()
	{
		return SnapFlag;
	}

	/// <summary>
	/// Width and height are plain differences of the frame corners, so they go negative when
	/// FrameEnd lies before FrameStart, as with the flipped frame Relayout sets when LayoutMode is
	/// 2 or more.
	/// </summary>
	public virtual FloatRect GetFillBrush()
	{
		return new FloatRect(FrameStart.GetX(), FrameStart.GetY(), FrameEnd.GetX() - FrameStart.GetX(), FrameEnd.GetY() - FrameStart.GetY());
	}

	public virtual FloatRect GetStrokeBrush()
	{
		return ClipRect;
	}

	public virtual void SetStrokeBrush(FloatRect rect)
	{
		ClipRect = rect;
	}

	public virtual T0 GetValue()
	{
		return Value;
	}

	public virtual void SetValue(T0 value)
	{
		Value = value;
	}

	/// <summary>
	/// Pushes the transform's current shape into Manager before returning it, so callers see the
	/// curve matching the current transform.
	/// </summary>
	public virtual SampledCurve GetLineCap()
	{
		if (Manager != null)
		{
			Manager.SetCurve(transform.GetShape());
		}
		return Manager;
	}

	public virtual void SetLineCap(SampledCurve curve)
	{
		Manager = curve;
	}

	public virtual ElementBase4 GetFont()
	{
		return currentElement;
	}

	public virtual void SetFont(ElementBase4 element)
	{
		currentElement = element;
	}

	public virtual Offset2D GetOrigin()
	{
		return origin;
	}

	public virtual void SetOrigin(Offset2D value)
	{
		origin = value;
	}

	public virtual bool GetIsBold()
	{
		return isBold;
	}

	public virtual void SetIsBold(bool value)
	{
		isBold = value;
	}

	public virtual int GetLayerIndex()
	{
		return layerIndex;
	}

	public virtual void SetLayerIndex(int value)
	{
		layerIndex = value;
	}

	public virtual int GetPointerMode()
	{
		return pointerMode;
	}

	public virtual void SetPointerMode(int value)
	{
		pointerMode = value;
	}

	public virtual int GetSelectedIndex()
	{
		return SelectedIndex;
	}

	public virtual void SetSelectedIndex(int value)
	{
		SelectedIndex = value;
	}

	/// <summary>
	/// Chooses what the glyph records from pointerMode, with SelectedIndex 0 meaning no end point.
	/// Modes 0 and 1 read palette points through Manager, and modes 2 and 3 take the start from the
	/// element's fore color. An end point adds the sample at SelectedIndex as tracking.
	/// </summary>
	protected internal virtual void SaveState(FontGlyph glyph)
	{
		switch (pointerMode)
		{
		case 0:
		default:
			glyph.SetRangeStart(GetItem(Manager.GetCurrentIndex()));
			if (SelectedIndex != 0)
			{
				glyph.SetRangeEnd(GetItem(SelectedIndex));
				glyph.SetTracking((float)Manager.GetSample(SelectedIndex));
				glyph.SetMode((ActionCode)2);
			}
			else
			{
				glyph.SetMode((ActionCode)0);
			}
			break;
		// Mode 1 never sets a range start, only an end and a mode.
		case 1:
			if (SelectedIndex != 0)
			{
				glyph.SetRangeEnd(GetItem(SelectedIndex));
				glyph.SetTracking((float)Manager.GetSample(SelectedIndex));
				glyph.SetMode((ActionCode)1);
			}
			else
			{
				glyph.SetMode((ActionCode)3);
			}
			break;
		case 2:
			glyph.SetRangeStart(currentElement.GetForeColor());
			glyph.SetMode((ActionCode)0);
			break;
		case 3:
			glyph.SetRangeStart(currentElement.GetForeColor());
			if (SelectedIndex != 0)
			{
				glyph.SetRangeEnd(GetItem(SelectedIndex));
				glyph.SetTracking((float)Manager.GetSample(SelectedIndex));
				glyph.SetMode((ActionCode)2);
			}
			else
			{
				glyph.SetMode((ActionCode)0);
			}
			break;
		}
	}

	internal virtual Color5 GetCurrentColor()
	{
		return Manager.GetPointAt(Manager.GetCurrentIndex());
	}

	protected internal Color5 GetItem(int index)
	{
		return Manager.GetPointAt(index);
	}

	public void SetElement(CurveSettings settings)
	{
		textFormat = settings;
	}

	public virtual CurveSettings GetTextFormat()
	{
		return textFormat;
	}

	/// <summary>
	/// ElementClone holds a backup of the format being replaced. Calling with null clears the
	/// format and takes a snapshot of AnchorPt. A later call with an Order 99 setting, made while
	/// the format is still null and the anchor is unchanged, restores the backup. Any other setting
	/// replaces the format and drops the backup. Example: format A is set, then null is passed, so
	/// A is cloned and the anchor is saved; an Order 99 setting then brings back a clone of A,
	/// unless the anchor has moved.
	/// </summary>
	public virtual void SetTextFormat(CurveSettings settings)
	{
		if (textFormat != null)
		{
			ElementClone = (CurveSettings)textFormat.Clone();
		}
		else if (settings == null || settings.get_Order() != 99)
		{
			ElementClone = null;
		}
		if (settings != null)
		{
			if (settings.get_Order() == 99 && textFormat == null && AnchorPt.Equals(AnchorSnapshot))
			{
				if (ElementClone != null)
				{
					textFormat = (CurveSettings)ElementClone.Clone();
				}
				else
				{
					textFormat = null;
				}
			}
			else
			{
				textFormat = settings;
				ElementClone = null;
			}
		}
		else
		{
			textFormat = null;
			AnchorSnapshot = new Offset2D(AnchorPt.GetX(), AnchorPt.GetY());
		}
	}

	public virtual RenderOptions2 GetTextAlign()
	{
		return textAlign;
	}

	public virtual void SetTextAlign(RenderOptions2 options)
	{
		textAlign = options;
		ElementClone = null;
	}

	public virtual char GetFillChar()
	{
		return fillChar;
	}

	public virtual void SetFillChar(char value)
	{
		fillChar = value;
	}

	public virtual Offset2D GetAnchor()
	{
		return AnchorPt;
	}

	public virtual void SetAnchor(Offset2D value)
	{
		AnchorPt = value;
	}

	public virtual Offset2D GetEndPoint()
	{
		return OriginPt;
	}

	/// <summary>
	/// Stores a new Offset2D built from the point's coordinates; Relayout uses it as the layout
	/// origin.
	/// </summary>
	public virtual void SetEndPoint(Offset2D point)
	{
		OriginPt = new Offset2D(point.GetX(), point.GetY());
	}

	/// <summary>
	/// The four accessor pairs below map onto the size fields Relayout reads: Rotation to ContentW,
	/// ScaleX to ContentH, ScaleY to ViewW, Opacity to ViewH.
	/// </summary>
	public virtual float GetRotation()
	{
		return ContentW;
	}

	public virtual void SetRotation(float value)
	{
		ContentW = value;
	}

	public virtual float GetScaleX()
	{
		return ContentH;
	}

	public virtual void SetScaleX(float value)
	{
		ContentH = value;
	}

	public virtual float GetScaleY()
	{
		return ViewW;
	}

	public virtual void SetScaleY(float value)
	{
		ViewW = value;
		SetLayoutDirty(false);
	}

	protected bool GetLayoutDirty()
	{
		return layoutDirty;
	}

	protected void SetLayoutDirty(bool value)
	{
		layoutDirty = value;
	}

	public virtual float GetOpacity()
	{
		return ViewH;
	}

	public virtual void SetOpacity(float value)
	{
		ViewH = value;
		SetScaleDirty(false);
	}

	protected bool GetScaleDirty()
	{
		return scaleDirty;
	}

	protected void SetScaleDirty(bool value)
	{
		scaleDirty = value;
	}

	public virtual int GetQualityLevel()
	{
		return qualityLevel;
	}

	/// <summary>
	/// Frame size measure passed to LayoutMath.DistanceBetweenPoints with both X coordinates first
	/// and then both Y; SetLineWidth, SetPixelFormat and RefreshScale all scale values by it.
	/// </summary>
	public virtual float GetLineWidth()
	{
		return LayoutMath.DistanceBetweenPoints(FrameStart.GetX(), FrameEnd.GetX(), FrameStart.GetY(), FrameEnd.GetY());
	}

	public virtual float GetScaleX2()
	{
		return scaleX2;
	}

	public virtual void SetScaleX2(float value)
	{
		scaleX2 = value;
	}

	public virtual float GetScaleY2()
	{
		return scaleY2;
	}

	public virtual void SetScaleY2(float value)
	{
		scaleY2 = value;
	}

	public virtual bool GetIsItalic()
	{
		return isItalic;
	}

	/// <summary>
	/// Switching off resets the crop state that PushClip and PopClip set: no source, an empty crop
	/// rectangle and unit scales.
	/// </summary>
	public virtual void SetIsItalic(bool value)
	{
		isItalic = value;
		if (!value)
		{
			cropSource = null;
			CropRect = new FloatRect(0f, 0f, 0f, 0f);
			scaleX2 = 1f;
			scaleY2 = 1f;
		}
	}

	public virtual bool GetIsFilled()
	{
		return isFilled;
	}

	public virtual void SetIsFilled(bool value)
	{
		isFilled = value;
	}

	public virtual bool GetIsStroked()
	{
		return isStroked;
	}

	public virtual void SetIsStroked(bool value)
	{
		isStroked = value;
	}

	public virtual bool GetIsClosed()
	{
		return isClosed;
	}

	public virtual void SetIsClosed(bool value)
	{
		isClosed = value;
	}

	public virtual bool GetIsVisible()
	{
		return DirtyFlag;
	}

	public virtual void SetIsVisible(bool value)
	{
		DirtyFlag = value;
		ElementClone = null;
	}

	public virtual bool GetIsAntialiased()
	{
		return isAntialiased;
	}

	public virtual void SetIsAntialiased(bool value)
	{
		isAntialiased = value;
	}

	public virtual FilterSettings GetCropSource()
	{
		return cropSource;
	}

	public virtual void SetCropSource(FilterSettings settings)
	{
		cropSource = settings;
	}

	public virtual int GetLayoutMode()
	{
		return LayoutMode;
	}

	public virtual ShadingState GetTransform()
	{
		return transform;
	}

	/// <summary>
	/// A null value or one equal to the current transform is ignored; otherwise the old state is
	/// copied into the new object before it takes over.
	/// </summary>
	public virtual void SetTransform(ShadingState value)
	{
		if (value != null && !value.Equals(transform))
		{
			transform.CopyStateTo(value);
			transform = value;
		}
	}

	public IDocumentState GetState()
	{
		return state;
	}

	/// <summary>
	/// Created on first use with the document header's default font style, so state must be set by
	/// then.
	/// </summary>
	internal FontGlyph GetPrimaryPen()
	{
		if (primaryPen == null)
		{
			primaryPen = new FontGlyph(state.GetHeader().CreateStyle(FontDefaults.DefaultFamily, FontDefaults.DefaultSize, FontDefaults.DefaultStyle));
		}
		return primaryPen;
	}

	internal void SetPrimaryPen(FontGlyph pen)
	{
		primaryPen = pen;
	}

	internal FontGlyph GetSecondaryPen()
	{
		if (secondaryPen == null)
		{
			secondaryPen = new FontGlyph(state.GetHeader().CreateStyle(FontDefaults.DefaultFamily, FontDefaults.DefaultSize, FontDefaults.DefaultStyle));
		}
		return secondaryPen;
	}

	internal void SetSecondaryPen(FontGlyph pen)
	{
		secondaryPen = pen;
	}

	/// <summary>
	/// Resets the anchor and the defaults, but leaves the frame, content sizes, pens and canvas as
	/// they are.
	/// </summary>
	public virtual void BeginFigure()
	{
		AnchorPt = new Offset2D(0f, 0f);
		InitializeDefaults();
	}

	/// <summary>
	/// Only the visible flag is kept, in DirtyFlag, which GetIsVisible returns; the points are not
	/// used here.
	/// </summary>
	public virtual void AddPolygon(bool visible, float[] points)
	{
		DirtyFlag = visible;
	}

	public virtual void AddPolyline(float[] points)
	{
	}

	public virtual FontGlyph GetPen(bool primary)
	{
		bool flag = primary;
		if (flag)
		{
			return GetPrimaryPen();
		}
		return GetSecondaryPen();
	}

	public virtual void SetPen(FontGlyph pen, bool primary)
	{
		if (primary)
		{
			SetPrimaryPen(pen);
		}
		else
		{
			SetSecondaryPen(pen);
		}
	}

	/// <summary>
	/// SnapFlag is what IsActive returns, and RefreshScale uses it to pick the primary or the
	/// secondary pen.
	/// </summary>
	public virtual void BeginPath()
	{
		SnapFlag = true;
	}

	public virtual void EndPath()
	{
		SnapFlag = false;
	}

	/// <summary>
	/// Modes above 1 force the Y pixel scale negative; Math.Abs keeps it negative over repeated
	/// calls. Offsets come from the current page: for a 600 by 800 page, halfExtent is 100, offsetX
	/// 300 and offsetY -400.
	/// </summary>
	public virtual void SetLayoutMode(int mode)
	{
		LayoutMode = mode;
		if (mode > 1)
		{
			pixelScaleY = -Math.Abs(pixelScaleY);
		}
		float num = state.GetContext().GetPage().GetWidth();
		float num2 = state.GetContext().GetPage().GetHeight();
		halfExtent = Math.Abs(num2 - num) / 2f;
		offsetX = num / 2f;
		offsetY = (0f - num2) / 2f;
	}

	public virtual IList<T0> GetValueList()
	{
		return Keys;
	}

	/// <summary>
	/// Starting a fill discards collected items and marks the state as filled but not stroked.
	/// </summary>
	public virtual void StartFill()
	{
		items.Clear();
		isFilled = true;
		isStroked = false;
	}

	public virtual void Stroke()
	{
		isStroked = true;
	}

	public virtual void Save()
	{
		isFilled = false;
	}

	public virtual void DrawChar(char value)
	{
		isClosed = true;
		fillChar = value;
	}

	public virtual void Restore()
	{
		isClosed = false;
	}

	public abstract void ClosePath();

	public virtual void DrawCurrentPath(bool fill, ClipFlag flag)
	{
	}

	public virtual void AddArc(float x, float y, bool large, bool sweep)
	{
	}

	public virtual void AddBezier(float x, float y, float tension, bool relative)
	{
	}

	public virtual void LineTo(float x, float y)
	{
	}

	public virtual void OnCropStart(float x1, float y1, float x2, float y2, bool relative)
	{
	}

	public virtual void OnCropStart(float x1, float y1, float x2, float y2, float angle, bool relative)
	{
	}

	public virtual void AddCurvePoints(float[] points, bool closed)
	{
	}

	public abstract void AddText(string data);

	public abstract void MoveTo(float x, float y);

	/// <summary>
	/// Each call multiplies the pixel scales by ContentW/ViewW and ContentH/ViewH again, so with
	/// ContentW 200 and ViewW 100 the X scale doubles on every call. The frame corners get defaults
	/// only while they are zero, so an existing frame is kept.
	/// </summary>
	protected internal virtual void Relayout()
	{
		if (ViewW != -1f)
		{
			pixelScaleX *= ContentW / ViewW;
		}
		if (ViewH != -1f)
		{
			pixelScaleY *= ContentH / ViewH;
		}
		BottomLeft = new Offset2D(OriginPt.GetX(), OriginPt.GetY() + ContentH);
		TopRight = new Offset2D(OriginPt.GetX() + ContentW, OriginPt.GetY());
		if (LayoutMode < 2)
		{
			if (FrameStart.IsZero())
			{
				FrameStart = new Offset2D(0f, 0f);
			}
			if (FrameEnd.IsZero())
			{
				FrameEnd = new Offset2D(ContentW, ContentH);
			}
			ViewBounds = new FloatRect(0f, 0f, ContentW / pixelScaleX, ContentH / pixelScaleY);
		}
		else
		{
			if (FrameStart.IsZero())
			{
				FrameStart = new Offset2D(0f, ContentH);
			}
			if (FrameEnd.IsZero())
			{
				FrameEnd = new Offset2D(ContentW, 0f);
			}
			ViewBounds = new FloatRect(0f, ContentH / pixelScaleY, ContentW / pixelScaleX, 0f);
		}
	}

	/// <summary>
	/// The old frame size and bounds are read before any change so RefreshScale can compute ratios
	/// afterwards. Layout modes below -1 are ignored, null resets the frame to the full content,
	/// and fewer than two values change nothing.
	/// </summary>
	public virtual void AddClosedCurve(float[] values, bool percent)
	{
		if (LayoutMode < -1)
		{
			return;
		}
		float num = GetLineWidth();
		FloatRect bounds = GetFillBrush();
		if (values == null)
		{
			FrameStart = new Offset2D(0f, 0f);
			FrameEnd = new Offset2D(ContentW, ContentH);
		}
		else
		{
			if (values.Length < 2)
			{
				return;
			}
			float num2 = FrameEnd.GetX() - FrameStart.GetX();
			float num3 = FrameEnd.GetY() - FrameStart.GetY();
			// Percent values are fractions of the content size, so with ContentW 200 a value of 25
			// gives X 50. With two or three values the end corner keeps the old frame size, offset
			// from the new start.
			if (percent)
			{
				FrameStart.SetX(ContentW * values[0] / 100f);
				FrameStart.SetY(ContentH * values[1] / 100f);
				if (values.Length > 3)
				{
					FrameEnd.SetX(ContentW * values[2] / 100f);
					FrameEnd.SetY(ContentH * values[3] / 100f);
				}
				else
				{
					FrameEnd.SetX(FrameStart.GetX() + num2);
					FrameEnd.SetY(FrameStart.GetY() + num3);
				}
			}
			else
			{
				// Absolute values are converted one by one through
				// LayoutMath.ScaleByPointZeroSeven.
				FrameStart.SetX(LayoutMath.ScaleByPointZeroSeven(values[0]));
				FrameStart.SetY(LayoutMath.ScaleByPointZeroSeven(values[1]));
				if (values.Length > 3)
				{
					FrameEnd.SetX(LayoutMath.ScaleByPointZeroSeven(values[2]));
					FrameEnd.SetY(LayoutMath.ScaleByPointZeroSeven(values[3]));
				}
				else
				{
					FrameEnd.SetX(FrameStart.GetX() + num2);
					FrameEnd.SetY(FrameStart.GetY() + num3);
				}
			}
		}
		ElementClone = null;
		RefreshScale(num, bounds);
	}

	/// <summary>
	/// Reads the first four entries as two corners x1, y1, x2, y2, builds the rectangle between
	/// them and clips it to the view bounds; null clears the clip.
	/// </summary>
	public virtual void SetDashArray(float[] values)
	{
		if (values == null)
		{
			ClipRect = FloatRect.Empty;
			return;
		}
		ClipRect = new FloatRect(values[0], values[1], values[2] - values[0], values[3] - values[1]);
		ClipRect.Intersect(ViewBounds);
	}

	/// <summary>
	/// When Manager's default-tolerance flag is set, widths are percentages of the frame measure:
	/// width 5 with a measure of 400 gives 20. Otherwise the width is converted from millimeters.
	/// With useDefault the width is a fixed tolerance, or 0.1 percent of the measure.
	/// </summary>
	public virtual void SetLineWidth(float width, int index, bool useDefault)
	{
		float num;
		if (!useDefault)
		{
			num = ((!Manager.GetUseDefaultTolerance()) ? LayoutMath.MillimetersToPoints(width) : (width * GetLineWidth() / 100f));
		}
		else
		{
			num = ((!Manager.GetUseDefaultTolerance()) ? SampledCurve.DefaultTolerance : (0.1f * GetLineWidth() / 100f));
		}
		// Index -1 writes the width to every sample, any other index to one sample; a sized
		// element is rescaled except when index is 0.
		if (index == -1)
		{
			Manager.FillSamples(num);
		}
		else
		{
			Manager.SetSample(num, index);
		}
		if (currentElement is SizedShapeBase && index != 0)
		{
			((SizedShapeBase)currentElement).SetScale(num);
		}
		ElementClone = null;
	}

	/// <summary>
	/// Kinds below 3 give a plain fill. Kinds matching none of the lookups keep the current
	/// element, and every path ends by giving it the current palette color and the origin as
	/// position.
	/// </summary>
	public virtual void SetPixelFormat(int kind, float size, float angle)
	{
		if (kind < 3)
		{
			currentElement = new ColorFill();
		}
		else if (kind == LookupTable3.GetLookup((EntityColor)2) || kind == LookupTable3.GetLookup((EntityColor)3))
		{
			// A size of zero or less takes one hundredth of the frame measure and locks the
			// element, so RefreshScale keeps resizing it with the frame; a positive size is scaled
			// by the X pixel and crop scales.
			bool locked = false;
			float num;
			if (size < 0f || size == 0f)
			{
				num = GetLineWidth() / 100f;
				locked = true;
			}
			else
			{
				num = size * pixelScaleX * Math.Abs(scaleX2);
			}
			if (kind == LookupTable3.GetLookup((EntityColor)2))
			{
				currentElement = new ScaledPointShape(num, angle, (float)Manager.GetSample(Manager.GetCurrentIndex()) / Math.Abs(scaleX2));
			}
			else
			{
				currentElement = new PointEntity(num, angle, (float)Manager.GetSample(Manager.GetCurrentIndex()) / Math.Abs(scaleX2));
			}
			currentElement.SetIsLocked(locked);
			currentElement.SetIsSelected(isItalic);
		}
		else if (kind == LookupTable3.GetLookup((EntityColor)4))
		{
			currentElement = BlockCipherFactory.CreateBlock((int)size);
		}
		else if (kind == LookupTable3.GetLookup((EntityColor)5))
		{
			// Masks registered by DrawImage are used directly, but an inverted placeholder or an
			// unknown id falls back to the default fill.
			BitmapMask value = null;
			if (Shapes.ContainsKey((int)size))
			{
				value = Shapes[(int)size];
				if (value.GetInvertMask())
				{
					currentElement = defaultFill;
				}
				else
				{
					currentElement = value;
				}
			}
			else
			{
				currentElement = defaultFill;
			}
		}
		else if (kind == LookupTable3.GetLookup((EntityColor)6))
		{
			currentElement = KeyedCipherFactory.CreateCipher((int)size);
		}
		else if (kind == LookupTable3.GetLookup((EntityColor)7))
		{
			BitmapMask mask = state.GetGeometry().GetBitmapMask((int)size);
			if (mask != null)
			{
				currentElement = mask;
			}
			else
			{
				currentElement = defaultFill;
			}
		}
		currentElement.ForeColor = GetItem(Manager.GetCurrentIndex());
		currentElement.SetPosition(new Offset2D(origin.GetX(), origin.GetY()));
	}

	/// <summary>
	/// Acts only when isBold is false and the layer is not 252: the element is made visible, layer
	/// 90 also enables it, and layer 240 hides it again.
	/// </summary>
	protected void NotifyTool(ElementBase4 element)
	{
		if (!isBold && layerIndex != 252)
		{
			element.SetIsVisible(true);
			if (layerIndex == 90)
			{
				element.SetIsEnabled(true);
			}
			else if (layerIndex == 240)
			{
				element.SetIsVisible(false);
			}
		}
	}

	/// <summary>
	/// Any id other than 1, and id 1 with valid sizes and data, is tiled and stored; the width
	/// becomes bits per row, so 32 bytes over 16 rows give width 16. Id 1 with bad input instead
	/// keeps or creates a placeholder mask flagged as inverted, which SetPixelFormat then replaces
	/// with the default fill.
	/// </summary>
	public virtual void DrawImage(int id, int width, int height, byte[] data)
	{
		if (id != 1 || (width >= 0 && height >= 0 && data != null && data.Length != 0))
		{
			object[] array = BitConverterUtil.TileBits(data, width, height);
			data = (byte[])array[0];
			height = (int)array[1];
			width = 8 * data.Length / height;
			Shapes[id] = new BitmapMask((EntityColor)5, id, width, height, data);
			return;
		}
		BitmapMask value = null;
		if (!Shapes.ContainsKey(id))
		{
			value = new BitmapMask((EntityColor)5, id);
			Shapes.Add(id, value);
		}
		else
		{
			value = Shapes[id];
		}
		value.SetInvertMask(true);
	}

	/// <summary>
	/// Changes the existing origin object's coordinates; SetPixelFormat uses origin as the position
	/// of new elements.
	/// </summary>
	public virtual void ScaleCanvas(float x, float y)
	{
		origin.SetX(x);
		origin.SetY(y);
	}

	/// <summary>
	/// Sets the pointer mode and selected index that SaveState reads.
	/// </summary>
	public virtual void TranslateCanvas(int mode, int index)
	{
		pointerMode = mode;
		SelectedIndex = index;
	}

	public TextLayoutEngine2 GetClip()
	{
		return canvas;
	}

	internal void SetCanvas(TextLayoutEngine2 engine)
	{
		canvas = engine;
	}

	/// <summary>
	/// Only zero or multiples of 90 are accepted, such as 180 or -90; a value like 45 throws
	/// ArgumentException with the value in the message.
	/// </summary>
	public virtual void SetQualityLevel(int quality)
	{
		if (quality != 0 && quality % 90 != 0)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-922791932) + quality.ToString());
		}
		qualityLevel = quality;
		ElementClone = null;
	}

	public virtual float GetPixelScaleX()
	{
		return pixelScaleX;
	}

	public virtual void SetPixelScaleX(float value)
	{
		pixelScaleX = value;
	}

	public virtual float GetPixelScaleY()
	{
		return pixelScaleY;
	}

	public virtual void SetPixelScaleY(float value)
	{
		pixelScaleY = value;
	}

	/// <summary>
	/// Needs exactly four values. For kind 0 they are an X range then a Y range, and each crop
	/// scale is the frame size divided by the constant and then by the crop size: a frame 100
	/// constants wide over a crop 50 wide gives scaleX2 2. Empty ranges are ignored.
	/// </summary>
	public virtual void PushClip(FilterSettings settings)
	{
		float[] array = settings.GetValues();
		if (array != null && array.Length == 4)
		{
			float num;
			float num2;
			if (settings.GetKind().Equals((CadEnumType)0))
			{
				if (array[0] == array[1] || array[2] == array[3])
				{
					return;
				}
				num = array[1] - array[0];
				num2 = array[3] - array[2];
				scaleX2 = (FrameEnd.GetX() - FrameStart.GetX()) / 0.070866145f / num;
				scaleY2 = (FrameEnd.GetY() - FrameStart.GetY()) / 0.070866145f / num2;
				CropRect = new FloatRect(array[0], array[2], num, num2);
			}
			else if (settings.GetKind().Equals((CadEnumType)2))
			{
				scaleX2 = array[1];
				scaleY2 = array[3];
				float num3 = (FrameEnd.GetX() - FrameStart.GetX()) * array[1];
				float num4 = (FrameStart.GetY() - FrameEnd.GetY()) * array[3];
				CropRect = new FloatRect(array[0], array[2] - num4, num3, num4);
			}
			// Any kind with four values stores the result of CloneSettings and turns cropping on,
			// even a kind that sets no scale.
			cropSource = (FilterSettings)settings.CloneSettings();
			isItalic = true;
			ElementClone = null;
		}
	}

	/// <summary>
	/// Fits the crop into the frame with equal scales on both axes, using the smaller one by
	/// magnitude. The frame shrinks along the other axis and is shifted by the settings' percentage
	/// of the leftover space: 0 keeps it at the start, 50 centers it. Example: a frame 100 by 60
	/// constants with a 50 by 50 crop gives scales 2 and 1.2, both become 1.2, the frame becomes 60
	/// wide, and 50 percent shifts it by 20.
	/// </summary>
	public virtual void PopClip(FilterSettings settings)
	{
		float[] array = settings.GetValues();
		if (array == null || array.Length != 4)
		{
			return;
		}
		float num = settings.GetScaleX();
		float num2 = settings.GetScaleY();
		float num3 = Math.Abs(array[1] - array[0]);
		float num4 = Math.Abs(array[3] - array[2]);
		scaleX2 = (FrameEnd.GetX() - FrameStart.GetX()) / 0.070866145f / num3;
		scaleY2 = (FrameEnd.GetY() - FrameStart.GetY()) / 0.070866145f / num4;
		if (Math.Abs(scaleX2) < Math.Abs(scaleY2))
		{
			scaleY2 = scaleX2;
			float num5 = num4 * scaleY2 * 0.070866145f;
			float num6 = (FrameEnd.GetY() - FrameStart.GetY() - num5) * (num2 / 100f);
			FrameStart.SetY(FrameStart.GetY() + num6);
			FrameEnd.SetY(FrameStart.GetY() + num5);
		}
		else
		{
			scaleX2 = scaleY2;
			float num7 = num3 * scaleY2 * 0.070866145f;
			float num8 = (FrameEnd.GetX() - FrameStart.GetX() - num7) * (num / 100f);
			FrameStart.SetX(FrameStart.GetX() + num8);
			FrameEnd.SetX(FrameStart.GetX() + num7);
		}
		CropRect = new FloatRect(array[0], array[2], num3, num4);
		// Stores the settings object itself rather than the result of CloneSettings, as PushClip
		// does.
		cropSource = settings;
		isItalic = true;
		ElementClone = null;
	}

	public IList<T1> GetItems()
	{
		return items;
	}

	public void SetItems(IList<T1> value)
	{
		items = value;
	}

	public IList<T0> GetKeys()
	{
		return Keys;
	}

	public void SetKeys(IList<T0> value)
	{
		Keys = value;
	}

	/// <summary>
	/// Drops the last value of an odd-length array, so five values become the first four; even or
	/// empty arrays are returned as passed.
	/// </summary>
	internal virtual float[] EvenLength(float[] values)
	{
		if (values.Length % 2 > 0)
		{
			int num = values.Length / 2 * 2;
			float[] array = new float[num];
			Array.Copy(values, 0, array, 0, num);
			values = array;
		}
		return values;
	}

	/// <summary>
	/// Gives only 0, 90, 180 or 270 by the direction from one point to the other; a target to the
	/// right and above, in increasing Y, matches no case and gives 0, as do equal points.
	/// </summary>
	public virtual float GetAngle(Offset2D from, Offset2D to)
	{
		float num = 0f;
		if (to.GetX() < from.GetX() && to.GetY() > from.GetY())
		{
			num = 90f;
		}
		else if (to.GetX() < from.GetX() && to.GetY() == from.GetY())
		{
			num = 180f;
		}
		else if (to.GetX() < from.GetX() && to.GetY() < from.GetY())
		{
			num = 180f;
		}
		else if (to.GetX() == from.GetX() && to.GetY() < from.GetY())
		{
			num = 180f;
		}
		else if (to.GetX() > from.GetX() && to.GetY() < from.GetY())
		{
			num = 270f;
		}
		else if (to.GetX() > from.GetX() && to.GetY() == from.GetY())
		{
			num = 0f;
		}
		else if (to.GetX() == from.GetX() && to.GetY() > from.GetY())
		{
			num = 0f;
		}
		else if (to.GetX() == from.GetX() && to.GetY() == from.GetY())
		{
			return 0f;
		}
		return num;
	}

	/// <summary>
	/// Scales by new frame measure over the old one, so 100 growing to 150 gives 1.5. Samples
	/// follow only when they are relative to the frame, and a sized element follows when locked by
	/// SetPixelFormat or selected. Canvas text with auto scale also takes the frame height ratio
	/// for font size and the width ratio for canvas width.
	/// </summary>
	public virtual void RefreshScale(float previousWidth, FloatRect previousBounds)
	{
		float num = GetLineWidth() / previousWidth;
		if (Manager.GetUseDefaultTolerance())
		{
			Manager.ScaleSamples(num);
		}
		if (currentElement is SizedShapeBase && (currentElement.GetIsLocked() || currentElement.GetIsSelected()))
		{
			float num2 = ((SizedShapeBase)currentElement).GetWidth() * num;
			((SizedShapeBase)currentElement).SetWidth(num2);
		}
		canvas.Update();
		if (canvas.GetText() != null && canvas.GetAutoScale())
		{
			FloatRect bounds = GetFillBrush();
			float num3 = (float)(bounds.GetHeight() / previousBounds.GetHeight());
			float num4 = GetPen(SnapFlag).Size() * num3;
			GetPathData().SetFontSize(num4, IsActive());
			bounds = GetFillBrush();
			float num5 = (float)(bounds.GetWidth() / previousBounds.GetWidth());
			float num6 = canvas.GetWidth() * num5;
			canvas.SetWidth(num6);
		}
	}

	/// <summary>
	/// Both offsets are set by SetLayoutMode from the page size.
	/// </summary>
	internal float GetOffsetX()
	{
		return offsetX;
	}

	internal float GetOffsetY()
	{
		return offsetY;
	}
}
