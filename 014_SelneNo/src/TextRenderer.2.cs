/*
 * Draws OpenDocument output onto a tree of canvases, including arcs and laid-out text. Text
 * follows a fixed order: BeginText stores the transform, opens a child canvas and creates a
 * TextLayoutBuilder; AddTextLine and AddTextRun add lines and glyph runs; EndText builds one glyph
 * path, applies the saved transform to it, adds it, and then applies the current transform while
 * stepping back to the parent canvas. Pen, brush, font and fill color are held as fields and
 * converted to rendering styles on request.
 */
using SelneNo;
using SelneNo.FileFormats.OpenDocument.Enums;
using SelneNo.FileFormats.OpenDocument.Objects;
using SelneNo.FileFormats.OpenDocument.Objects.Brush;
using SelneNo.FileFormats.OpenDocument.Objects.Font;
using SelneNo.FileFormats.OpenDocument.Objects.Pen;
using SelneNo.ImageOptions;
using Aspose.Rendering;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

internal sealed class TextRenderer : VectorCanvasBase
{
	/// <summary>
	/// This is set by BeginText and emptied by EndText, and GetFillStyle passes it to brush
	/// creation.
	/// </summary>
	private SelneNo.RectangleF textBounds;

	/// <summary>
	/// This exists only between BeginText and EndText. AddTextLine, AddTextRun and MoveToTextEnd
	/// dereference it, so calling them outside that span throws.
	/// </summary>
	private TextRenderer.TextLayoutBuilder layoutBuilder;

	private OdPen pen;

	private OdBrush brush;

	private OdFont font;

	private ArgbColor fillColor;

	private int lineIndex;

	/// <summary>
	/// EndText applies this to the canvas, while savedTransform goes onto the glyph path. Both are
	/// replaced by new instances after each text block.
	/// </summary>
	private OdTransformInfo currentTransform = new OdTransformInfo();

	private OdTransformInfo savedTransform = new OdTransformInfo();

	public TextRenderer(VectorRasterizationOptions options) : base(new PassThroughHelper(), options)
	{
		graphicsState = new DefaultCodecRegistration(null);
	}

	public OdTransformInfo GetCurrentTransform()
	{
		return this.currentTransform;
	}

	public OdTransformInfo GetSavedTransform()
	{
		return this.savedTransform;
	}

	public int GetLineIndex()
	{
		return this.lineIndex;
	}

	public void SetLineIndex(int index)
	{
		this.lineIndex = index;
	}

	/// <summary>
	/// The new canvas becomes current, so later paths go into it until AppendPath moves back up.
	/// </summary>
	public void StartNewCanvas()
	{
		GarmenixCanvas garmenixCanva = new GarmenixCanvas();
		this.currentCanvas.AddChild(garmenixCanva);
		this.currentCanvas = garmenixCanva;
	}

	/// <summary>
	/// When akwu returns null, the transform is passed to akwv; otherwise it is multiplied into
	/// akwu's result. If dpsr then gives a GarmenixCanvas other than the root, that canvas becomes
	/// current, which undoes the descent made by StartNewCanvas.
	/// </summary>
	public void AppendPath(Transform2D transform)
	{
		if (this.currentCanvas.akwu() == null)
		{
			this.currentCanvas.akwv(transform);
		}
		else
		{
			this.currentCanvas.akwu().Multiply(transform);
		}
		GarmenixCanvas garmenixCanva = this.currentCanvas.dpsr() as GarmenixCanvas;
		if (garmenixCanva != null && garmenixCanva != this.rootCanvas)
		{
			this.currentCanvas = garmenixCanva;
		}
	}

	/// <summary>
	/// Arc geometry goes into the current figure while a path is recording and into a new figure
	/// otherwise. Different start and end points give a partial arc whose angles come from
	/// ComputeArcAngles, using GetBrush's result as the direction. Equal points give a full
	/// ellipse, and that branch calls AddFigure whether or not a path is recording.
	/// </summary>
	public void AddRectangleSegment(SelneNo.Rectangle bounds, PointF start, PointF end)
	{
		GarmenixPathFigure garmenixPathFigure;
		if (this.isRecordingPath)
		{
			this.EnsureFigure();
			garmenixPathFigure = this.currentFigure;
		}
		else
		{
			garmenixPathFigure = new GarmenixPathFigure();
		}
		if (start != end)
		{
			float startAngle;
			float sweepAngle;
			ArcGeometry2.ComputeArcAngles((SelneNo.RectangleF)bounds, start, end, this.GetTransform().GetBrush(), out startAngle, out sweepAngle);
			EllipticalArc arc = new EllipticalArc(GraphicsConversions.ToDrawing(bounds), (double)startAngle, (double)sweepAngle);
			garmenixPathFigure.AddGeometry(arc);
			if (!this.isRecordingPath)
			{
				this.AddFigure(garmenixPathFigure);
			}
			return;
		}
		EllipticalArc ellipse = new EllipticalArc(GraphicsConversions.ToDrawing(bounds));
		garmenixPathFigure.AddGeometry(ellipse);
		this.AddFigure(garmenixPathFigure);
	}

	public void AddArcToPoint(PointF point)
	{
		PointF origin = this.GetTransform().GetOrigin();
		float width = point.X - origin.X;
		float height = point.Y - origin.Y;
		// For example, origin (0,0) and point (10,5) give width 10 and height 5, so the bounds
		// start at (0,-5) with size 20 by 10.
		SelneNo.Rectangle bounds = new SelneNo.Rectangle()
		{
			Location = Point.Round(new PointF(origin.X, origin.Y - height)),
			Size = Size.Round(new SizeF(width * 2f, height * 2f))
		};
		// If both coordinates move the same way, as from (0,0) to (10,5), the direction is
		// counterclockwise; otherwise it is clockwise.
		ArcDirection3 direction = origin.X > point.X && origin.Y > point.Y || origin.X < point.X && origin.Y < point.Y ? ArcDirection3.CounterClockwise : ArcDirection3.Clockwise;
		float startAngle;
		float sweepAngle;
		ArcGeometry2.ComputeArcAngles((SelneNo.RectangleF)bounds, (PointF)Point.Round(origin), (PointF)Point.Round(point), direction, out startAngle, out sweepAngle);
		this.DrawArc((SelneNo.RectangleF)bounds, startAngle, sweepAngle);
		// The end point becomes the new origin, so consecutive arcs chain together.
		this.GetTransform().SetOrigin(point);
	}

	public void AddArcFromPoint(PointF point)
	{
		PointF origin = this.GetTransform().GetOrigin();
		float width = point.X - origin.X;
		float height = point.Y - origin.Y;
		// This mirrors AddArcToPoint: origin (0,0) and point (10,5) place the bounds at (-10,0)
		// with size 20 by 10, and the direction rule is reversed.
		SelneNo.RectangleF bounds = new SelneNo.RectangleF()
		{
			Location = new PointF(origin.X - width, origin.Y),
			Size = new SizeF(width * 2f, height * 2f)
		};
		ArcDirection3 direction = origin.X > point.X && origin.Y > point.Y || origin.X < point.X && origin.Y < point.Y ? ArcDirection3.Clockwise : ArcDirection3.CounterClockwise;
		float startAngle;
		float sweepAngle;
		// The angles are computed from rounded bounds, but DrawArc receives the unrounded bounds.
		ArcGeometry2.ComputeArcAngles((SelneNo.RectangleF)SelneNo.Rectangle.Round(bounds), (PointF)Point.Round(origin), (PointF)Point.Round(point), direction, out startAngle, out sweepAngle);
		this.DrawArc(bounds, startAngle, sweepAngle);
		this.GetTransform().SetOrigin(point);
	}

	public void BeginText(SelneNo.RectangleF bounds, SelneNo.RectangleF textArea, OdTextAlignModeFlags alignment, OdTransformInfo transform)
	{
		this.currentTransform = transform;
		this.StartNewCanvas();
		this.textBounds = bounds;
		this.layoutBuilder = new TextRenderer.TextLayoutBuilder(bounds, textArea, alignment);
	}

	public void AddTextLine(PointF start, float indent, OdTextAlignModeFlags alignment)
	{
		this.layoutBuilder.StartLine(start, indent, alignment);
	}

	public void MoveToTextEnd()
	{
		this.GetTransform().SetOrigin(this.layoutBuilder.GetEndPosition());
	}

	public void EndText()
	{
		this.textBounds = SelneNo.RectangleF.Empty;
		// The path is built before the transforms are reset, because the saved transform still has
		// to be applied to it.
		GarmenixPath garmenixPath = this.layoutBuilder.BuildPath();
		Transform2D savedMatrix = new Transform2D();
		OpenDocumentRenderHelper.ApplyTransform(this.savedTransform, savedMatrix);
		garmenixPath.akwv(savedMatrix);
		this.AddPath(garmenixPath);
		Transform2D currentMatrix = new Transform2D();
		OpenDocumentRenderHelper.ApplyTransform(this.currentTransform, currentMatrix);
		// AppendPath applies the current transform to the text canvas and steps back to its
		// parent.
		this.AppendPath(currentMatrix);
		this.savedTransform = new OdTransformInfo();
		this.currentTransform = new OdTransformInfo();
		this.layoutBuilder = null;
	}

	/// <summary>
	/// Replacements are applied before layout, so the measured widths match the text that is drawn.
	/// </summary>
	public void AddTextRun(string text, TextFont textFont, int color, int scalePercent, float indentOffset, bool wrap)
	{
		text = this.ApplyTextReplacements(text);
		this.layoutBuilder.AppendText(text, textFont, color, scalePercent, indentOffset, wrap);
	}

	/// <summary>
	/// The geometry from ayje gets the combined transform, and the widths from ayjg are scaled by
	/// that same transform. currentPath is then cleared so the same path isn't added again.
	/// </summary>
	protected override void FlushPendingPath()
	{
		if (this.currentPath.ayje() != null)
		{
			GraphicsConversions.ApplyTransform(this.currentPath.ayje(), this.GetTransform().GetCombinedTransform());
		}
		if (this.currentPath.ayjg() != null)
		{
			GraphicsConversions.ScaleWidths(this.currentPath.ayjg(), this.GetTransform().GetCombinedTransform());
		}
		this.AddPath(this.currentPath);
		this.currentPath = null;
	}

	public override PenStyle2 GetStrokeStyle()
	{
		return OpenDocumentRenderHelper.CreatePen(this.pen);
	}

	public override PenStyle2 GetBorderStyle()
	{
		return OpenDocumentRenderHelper.CreatePen(this.pen);
	}

	public override BrushBase GetFillStyle()
	{
		return OpenDocumentRenderHelper.CreateBrush(this.brush, this.textBounds);
	}

	public override TextFont GetFont()
	{
		return OpenDocumentRenderHelper.CreateFont(this.font);
	}

	/// <summary>
	/// Text is filled with a solid brush of fillColor, independent of the brush field.
	/// </summary>
	public override BrushBase GetTextFill()
	{
		return new SolidBrushHolder(this.fillColor);
	}

	public void SetPen(OdPen value)
	{
		this.pen = value;
	}

	public void SetBrush(OdBrush value)
	{
		this.brush = value;
	}

	public void SetFont(OdFont value)
	{
		this.font = value;
	}

	public void SetFillColor(ArgbColor value)
	{
		this.fillColor = value;
	}

	private void AddPath(GarmenixPath path)
	{
		this.currentCanvas.AddChild(path);
	}

	/// <summary>
	/// Only pen, brush and font are copied; fill color, transforms and layout state stay as they
	/// are.
	/// </summary>
	public void CopyStateFrom(TextRenderer other)
	{
		this.pen = other.pen;
		this.brush = other.brush;
		this.font = other.font;
	}

	/// <summary>
	/// A line of glyph runs that the alignment methods shift within a given width.
	/// </summary>
	private sealed class TextLine
	{
		public readonly List<GarmenixGlyphs> glyphs;

		public TextLine()
		{
			List<GarmenixGlyphs> garmenixGlyphss = new List<GarmenixGlyphs>();
			this.glyphs = garmenixGlyphss;
		}

		public void AlignCenter(float width)
		{
			float totalWidth = this.GetTotalWidth();
			// For example, width 100 and runs totalling 60 give an offset of 20.
			float offset = (width - totalWidth) / 2f;
			this.Offset(offset, 0f);
		}

		public void AlignRight(float width)
		{
			float totalWidth = this.GetTotalWidth();
			float offset = width - totalWidth;
			this.Offset(offset, 0f);
		}

		internal void JustifyTo(float width)
		{
			List<GarmenixGlyphs> garmenixGlyphss = this.glyphs;
			// Only runs with non-empty text count as words. Empty runs still contribute width to
			// the total, but they are never moved.
			int wordCount = garmenixGlyphss.FindAll(glyph => !string.IsNullOrEmpty(glyph.qni())).Count;
			if (garmenixGlyphss.Count < 2 || wordCount < 2)
			{
				return;
			}
			float totalWidth = this.GetTotalWidth();
			// For example, width 100 and three words totalling 70 give a gap of 15. The second
			// word moves 15 and the third 30, while the first stays in place.
			float gap = (width - totalWidth) / (float)(wordCount - 1);
			int index = garmenixGlyphss.FindIndex(glyph => !string.IsNullOrEmpty(glyph.qni())) + 1;
			// The step rises only for non-empty runs, so empty runs add no extra gap.
			int step = 1;
			while (index < garmenixGlyphss.Count)
			{
				GarmenixGlyphs item = garmenixGlyphss[index];
				if (!string.IsNullOrEmpty(item.qni()))
				{
					System.Drawing.PointF location = item.dprf();
					item.dprg(new System.Drawing.PointF(location.X + gap * (float)step, location.Y));
					step++;
				}
				index++;
			}
		}

		public void Offset(float dx, float dy)
		{
			// Negative offsets are clamped to 0, so an overlong line stays where it is instead of
			// moving left or up.
			dy = (dy < 0f ? 0f : dy);
			dx = (dx < 0f ? 0f : dx);
			foreach (GarmenixGlyphs garmenixGlyph in this.glyphs)
			{
				garmenixGlyph.dprg(GraphicsConversions.ToDrawing(new PointF(garmenixGlyph.dprf().X + dx, garmenixGlyph.dprf().Y + dy)));
			}
		}

		private float GetTotalWidth()
		{
			float total = 0f;
			foreach (GarmenixGlyphs garmenixGlyph in this.glyphs)
			{
				total += garmenixGlyph.dprk().Width;
			}
			return total;
		}
	}

	private sealed class TextLayoutBuilder
	{
		private TextRenderer.TextLine currentLine;

		/// <summary>
		/// This is the running width of the current line in truncated whole units. It starts at the
		/// indent and is reset to 0 by a wrap.
		/// </summary>
		private int lineWidth;

		/// <summary>
		/// This is the pen position. Y advances by a run's height before the first run of each
		/// line, so glyphs sit below the previous line.
		/// </summary>
		private PointF position;

		private OdTextAlignModeFlags lineAlignment;

		private readonly OdTextAlignModeFlags verticalAlignment;

		/// <summary>
		/// This is the text area, which AppendText replaces with fallbackBounds once a run is
		/// taller than it.
		/// </summary>
		private SelneNo.RectangleF bounds;

		private SelneNo.RectangleF fallbackBounds;

		/// <summary>
		/// This is the first line started by the latest StartLine. Lines added later by wrapping
		/// come after it, so they are aligned along with it.
		/// </summary>
		private int firstPendingLine;

		private readonly List<TextRenderer.TextLine> lines;

		/// <summary>
		/// The indent applies only to the first run of the next line and is then zeroed.
		/// </summary>
		private float indent;

		public TextLayoutBuilder(SelneNo.RectangleF outerBounds, SelneNo.RectangleF textArea, OdTextAlignModeFlags alignment)
		{
			this.lines = new List<TextRenderer.TextLine>();
			this.bounds = textArea;
			this.fallbackBounds = outerBounds;
			this.verticalAlignment = alignment;
		}

		public void StartLine(PointF start, float indent, OdTextAlignModeFlags alignment)
		{
			this.position = start;
			this.lineAlignment = alignment;
			this.lineWidth = (int)(indent);
			this.indent = indent;
			this.currentLine = new TextRenderer.TextLine();
			this.lines.Add(this.currentLine);
			this.firstPendingLine = this.lines.Count - 1;
		}

		public void AppendText(string text, TextFont textFont, int color, int scalePercent, float indentOffset, bool wrap)
		{
			// For example, a scalePercent of 150 turns a height of 12 into 18.
			double scale = (double)scalePercent / 100;
			ArgbColor textColor = new ArgbColor(color);
			ArgbColor underlineColor = (textFont.akec() & System.Drawing.FontStyle.Underline) == 0 ? ArgbColor.Color00000000 : textColor;
			string[] parts = Regex.Split(text, StringTable.GetString(1522717056));
			for (int i = 0; i < (int)parts.Length; i++)
			{
				string part = parts[i];
				if (part != null)
				{
					SizeF size = GraphicsConversions.ToAspose(textFont.akev(part));
					size.Height = (int)Math.Round(scale * (double)size.Height);
					if (size.Height > this.bounds.Height)
					{
						this.bounds = this.fallbackBounds;
						// The height is recomputed from akek(); for example, 16 divided by 1.333
						// rounds to 12.
						size.Height = (int)Math.Round((double)((float)textFont.akek() / 1.333f));
					}
					// For example, with a width of 100, lineWidth 80 and a run of width 30, the
					// run starts a new line. The lineWidth check keeps a single wide run from
					// producing an empty line.
					if (wrap && size.Width + (float)this.lineWidth > Math.Round((double)this.bounds.Width) && this.lineWidth != 0)
					{
						this.currentLine = new TextRenderer.TextLine();
						this.lines.Add(this.currentLine);
						this.lineWidth = 0;
					}
					if (this.currentLine.glyphs.Count == 0)
					{
						// The first run of a line moves down by its own height and restarts X at
						// the area's left edge plus both indents.
						this.position.Y += size.Height;
						this.position.X = this.bounds.X + indentOffset + this.indent;
						this.indent = 0f;
					}
					GarmenixGlyphs garmenixGlyph = new GarmenixGlyphs(textFont, textColor, underlineColor, GraphicsConversions.ToDrawing(this.position), part, GraphicsConversions.ToDrawing(size), 0f);
					this.currentLine.glyphs.Add(garmenixGlyph);
					this.lineWidth += (int)size.Width;
					this.position.X += (int)size.Width;
				}
			}
		}

		public PointF GetEndPosition()
		{
			// Alignment happens only here, so lines that are never followed by MoveToTextEnd keep
			// their unaligned positions.
			this.AlignPendingLines();
			return this.position;
		}

		public GarmenixPath BuildPath()
		{
			GarmenixPath garmenixPath = new GarmenixPath();
			// With no lines, vertical alignment is skipped and an empty path is returned.
			if (this.lines.Count == 0)
			{
				return garmenixPath;
			}
			this.AlignVertically();
			foreach (TextRenderer.TextLine line in this.lines)
			{
				foreach (GarmenixGlyphs glyph in line.glyphs)
				{
					garmenixPath.AddChild(glyph);
				}
			}
			// Clearing the lines means a second call returns an empty path.
			this.lines.Clear();
			return garmenixPath;
		}

		private void AlignPendingLines()
		{
			for (int i = this.firstPendingLine; i < this.lines.Count; i++)
			{
				this.AlignLine(this.lines[i]);
			}
		}

		private void AlignLine(TextRenderer.TextLine line)
		{
			// This uses the alignment from the latest StartLine. Center wins over Justify, and
			// Right applies only when Justify is not set.
			OdTextAlignModeFlags odTextAlignModeFlag = this.lineAlignment;
			if ((odTextAlignModeFlag & OdTextAlignModeFlags.Center) == OdTextAlignModeFlags.Center)
			{
				line.AlignCenter(this.bounds.Width);
				return;
			}
			if ((odTextAlignModeFlag & OdTextAlignModeFlags.Justify) == OdTextAlignModeFlags.Justify)
			{
				List<TextRenderer.TextLine> allLines = this.lines;
				// The last line and any single line are left unjustified.
				if (allLines.Count > 1 && allLines[allLines.Count - 1] != line)
				{
					line.JustifyTo(this.bounds.Width);
					return;
				}
			}
			else if ((odTextAlignModeFlag & OdTextAlignModeFlags.Right) == OdTextAlignModeFlags.Right)
			{
				line.AlignRight(this.bounds.Width);
			}
		}

		private void AlignVertically()
		{
			// Baseline selects vertical centering and Bottom selects bottom alignment; with
			// neither flag set, the lines stay where they are.
			if ((this.verticalAlignment & OdTextAlignModeFlags.Baseline) == OdTextAlignModeFlags.Baseline)
			{
				this.CenterVertically();
				return;
			}
			if ((this.verticalAlignment & OdTextAlignModeFlags.Bottom) == OdTextAlignModeFlags.Bottom)
			{
				this.AlignBottom();
			}
		}

		private void CenterVertically()
		{
			float height = this.bounds.Height;
			float used = this.position.Y - this.bounds.Top;
			// For example, a top of 0, a height of 100 and a pen Y of 40 give an offset of 30;
			// overflowing text gives a negative offset, which Offset ignores.
			float offset = (height - used) / 2f;
			foreach (TextRenderer.TextLine line in this.lines)
			{
				line.Offset(0f, offset);
			}
		}

		private void AlignBottom()
		{
			float height = this.bounds.Height;
			// As in CenterVertically, the used height is measured from the top of the bounds.
			float used = this.position.Y - this.bounds.Top;
			// For example, a height of 100 with 40 used moves every line down by 60.
			float offset = height - used;
			foreach (TextRenderer.TextLine line in this.lines)
			{
				line.Offset(0f, offset);
			}
		}
	}
}
