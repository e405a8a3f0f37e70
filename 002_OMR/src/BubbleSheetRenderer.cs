/*
 * Lays out rows or columns of answer bubbles inside a rectangle and registers each bubble with a
 * coordinate map. No bubble is drawn until that map validates its area. BuildBubbleArray spaces
 * bubbles evenly, and when they do not fit it falls back to a child map clipped to the area.
 * BuildLabelledColumns centres one bubble in each equal section. The nested draw contexts read the
 * renderer's graphics and pens when validation fires. They then pass each bubble's recognition
 * value to the handlers added through AddDrawHandler.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading;
using Aspose.OMR.Exceptions;
using Aspose.OMR.Generation;
using Aspose.OMR.Generation.Config.Elements.CustomAnswerSheet;
using Aspose.OMR.Generation.Config.Enums;
using Aspose.OMR.Generation.CoordinateMapping;
using Aspose.OMR.Generation.MovementVectors;

internal sealed class BubbleSheetRenderer
{
	/// <summary>
	/// Multicast list invoked after each bubble is drawn; AddDrawHandler and RemoveDrawHandler
	/// update it without locks.
	/// </summary>
	private RecognizedBubbleHandler bubbleDrawn;

	private readonly Graphics graphics;

	private readonly Font font;

	private readonly TemplateCreator templateCreator;

	private readonly Pen pen;

	private readonly BaseMovementVector movementVector;

	/// <summary>
	/// Map that bubbles are added to; replaced on every build, and in the clipped case it holds the
	/// child context rather than the map returned to the caller.
	/// </summary>
	private CoordinateMap coordinateMap;

	private readonly Pen auxPen;

	// Constructor
	internal BubbleSheetRenderer(Graphics graphics, Font font, TemplateCreator templateCreator, BaseMovementVector movementVector, Pen pen = null, Pen penAux = null)
	{
		this.graphics = graphics;
		this.font = font;
		this.templateCreator = templateCreator;
		this.movementVector = movementVector;
		// Caller-supplied pens are used as given; otherwise 3-pixel pens are created in a colour
		// resolved by name.
		if (penAux != null)
		{
			this.auxPen = penAux;
		}
		else
		{
			Color color = Color.FromName(StringResolver.Lookup(-1098459103));
			this.auxPen = new Pen(color, 3f);
		}
		if (pen != null)
		{
			this.pen = pen;
			return;
		}
		Color color2 = Color.FromName(StringResolver.Lookup(-1098459103));
		this.pen = new Pen(color2, 3f);
	}

	internal void AddDrawHandler(RecognizedBubbleHandler drawer)
	{
		// Compare-and-swap loop: if another thread replaced the list between the read and the
		// exchange, CompareExchange returns that newer list and the combine is retried on it, so
		// no concurrent registration is lost.
		RecognizedBubbleHandler current = this.bubbleDrawn;
		RecognizedBubbleHandler previous;
		do
		{
			previous = current;
			RecognizedBubbleHandler combined = (RecognizedBubbleHandler)Delegate.Combine(previous, drawer);
			current = Interlocked.CompareExchange(ref this.bubbleDrawn, combined, previous);
		}
		while (current != previous);
	}

	internal void RemoveDrawHandler(RecognizedBubbleHandler drawer)
	{
		// Same retry loop as AddDrawHandler; removing a handler that is not registered leaves the
		// list unchanged.
		RecognizedBubbleHandler current = this.bubbleDrawn;
		RecognizedBubbleHandler previous;
		do
		{
			previous = current;
			RecognizedBubbleHandler remaining = (RecognizedBubbleHandler)Delegate.Remove(previous, drawer);
			current = Interlocked.CompareExchange(ref this.bubbleDrawn, remaining, previous);
		}
		while (current != previous);
	}

	private Graphics GetGraphics()
	{
		return this.graphics;
	}

	private Font GetFont()
	{
		return this.font;
	}

	private TemplateCreator GetTemplateCreator()
	{
		return this.templateCreator;
	}

	private Pen GetPen()
	{
		return this.pen;
	}

	private BaseMovementVector GetMovementVector()
	{
		return this.movementVector;
	}

	private CoordinateMap GetCoordinateMap()
	{
		return this.coordinateMap;
	}

	private void SetCoordinateMap(CoordinateMap value)
	{
		this.coordinateMap = value;
	}

	private Pen GetAuxPen()
	{
		return this.auxPen;
	}

	internal CoordinateMap BuildBubbleArray(Rectangle rect, BubbleArrayConfig config, Font font)
	{
		BubbleArrayContext context = new BubbleArrayContext();
		context.owner = this;
		context.font = font;
		context.config = config;
		CoordinateMap coordinateMap;
		// Negative paddings are clamped to zero before the area is shrunk on both sides of each
		// axis.
		int horizontalPadding = context.config.HorizontalPadding > 0 ? context.config.HorizontalPadding : 0;
		int verticalPadding = context.config.VerticalPadding > 0 ? context.config.VerticalPadding : 0;
		rect = GetMovementVector().AddPadding(rect, horizontalPadding, horizontalPadding, verticalPadding, verticalPadding);
		Point p = GetMovementVector().GetStartPoint(rect);
		int bubbleSize = GetBubbleDiameter(context.config.BubbleSize);
		int spacing = GetBubbleSpacing(bubbleSize, rect, context.config.AnswersValues.Count);
		// Spacing below 1 means the bubbles do not fit their sections, so a fixed 15 is used and
		// bubbles go into a child context whose validator clips to the area.
		if (spacing < 1)
		{
			spacing = 15;
			coordinateMap = new CoordinateMap(rect);
			CoordinateValidatingMap childContext = coordinateMap.AddChildContext();
			this.ClipToArea(childContext, rect);
			this.SetCoordinateMap(childContext);
		}
		else
		{
			this.SetCoordinateMap(new CoordinateMap(rect));
			coordinateMap = this.GetCoordinateMap();
		}
		for (int j = 0; j < context.config.AnswersValues.Count; j++)
		{
			BubbleDrawContext drawContext = new BubbleDrawContext();
			drawContext.context = context;
			// Each step adds a leading gap, places the bubble, moves the cursor's secondary
			// coordinate to the bubble's far edge and adds a trailing gap, so every answer takes
			// spacing + diameter + spacing.
			p = GetMovementVector().Offset(p, spacing, 0);
			Rectangle rect2 = GetBubbleRectangle(bubbleSize, p, rect);
			drawContext.answerValue = drawContext.context.config.AnswersValues[j];
			List<string> recognitionValues = drawContext.context.config.RecognitionValues;
			// Falls back to the displayed answer when the list is null, shorter than the answers,
			// or holds an empty entry at this index.
			drawContext.recognitionValue = (recognitionValues == null) ? null : recognitionValues.ElementAtOrDefault(j);
			if (string.IsNullOrEmpty(drawContext.recognitionValue))
			{
				drawContext.recognitionValue = drawContext.answerValue;
			}
			CoordinateRectangle bubbleArea = this.GetCoordinateMap().AddGraphic(StringResolver.Lookup(-1098460660), rect2, -1);
			// DrawBubble runs only when the map fires successful validation for this area.
			bubbleArea.OnSuccessfullValidation += new CoordinateRectangle.Draw(drawContext.DrawBubble);
			Point point = GetMovementVector().GetLastPoint(rect2);
			p = GetMovementVector().SetSecondaryAxis(p, point);
			p = GetMovementVector().Offset(p, spacing, 0);
		}
		this.GetCoordinateMap().AddGraphic(StringResolver.Lookup(-1098459083), rect, -1);
		// In the clipped case this is the parent map, not the child context the bubbles were added
		// to.
		return coordinateMap;
	}

	/// <summary>
	/// Splits the secondary extent into one section per answer, rounded up, and returns half the
	/// room beside the bubble, floored and clamped at zero; e.g. 600 over 4 answers gives 150, and
	/// a 60 bubble leaves (150 - 60) / 2 = 45.
	/// </summary>
	private int GetBubbleSpacing(int bubbleSize, Rectangle rect, int questions)
	{
		int secondaryValue = GetMovementVector().GetSecondaryValue(rect.Size);
		int sectionSize = (int)Math.Ceiling((double)secondaryValue / (double)questions);
		int result = Math.Max(0, (int)Math.Floor((double)(sectionSize - bubbleSize) / 2.0));
		return result;
	}

	/// <summary>
	/// Splits the area into one equal secondary section per value and centres a bubble in each;
	/// there is no padding and no clipped fallback, and the returned map is the one bubbles are
	/// added to.
	/// </summary>
	internal CoordinateMap BuildLabelledColumns(Rectangle rect, BubbleSpec config, Font font)
	{
		LabelledColumnContext context = new LabelledColumnContext();
		context.owner = this;
		context.font = font;
		context.config = config;
		this.SetCoordinateMap(new CoordinateMap(rect));
		List<Rectangle> list = this.GetMovementVector().DivideIntoSecondarySections(rect, context.config.GetValues().Count, 0);
		int bubbleSize = GetBubbleDiameter(context.config.GetBubbleSize());
		for (int i = 0; i < context.config.GetValues().Count; i++)
		{
			LabelledBubbleDrawContext drawContext = new LabelledBubbleDrawContext();
			drawContext.columnContext = context;
			Rectangle section = list[i];
			drawContext.labelText = drawContext.columnContext.config.GetValues()[i];
			List<string> labels = drawContext.columnContext.config.GetLabels();
			drawContext.recognitionValue = (labels == null) ? null : labels.ElementAtOrDefault(i);
			if (string.IsNullOrEmpty(drawContext.recognitionValue))
			{
				drawContext.recognitionValue = drawContext.labelText;
			}
			Rectangle rect2 = this.GetBubbleRectangle(bubbleSize, section, drawContext.columnContext.config);
			CoordinateRectangle bubbleArea = this.GetCoordinateMap().AddGraphic(StringResolver.Lookup(-1098460660), rect2, -1);
			bubbleArea.OnSuccessfullValidation += new CoordinateRectangle.Draw(drawContext.DrawLabelledBubble);
		}
		return this.GetCoordinateMap();
	}

	internal void ClearDrawHandlers()
	{
		// Plain assignment, not the compare-and-swap used by AddDrawHandler and RemoveDrawHandler.
		this.bubbleDrawn = null;
	}

	/// <summary>
	/// A non-default cell size from the config overrides the square diameter; the result is centred
	/// in the section.
	/// </summary>
	private Rectangle GetBubbleRectangle(int size, Rectangle rect, BubbleSpec config)
	{
		Rectangle rect2 = rect;
		if (config.GetCellSize() != default(Size))
		{
			rect2.Size = config.GetCellSize();
		}
		else
		{
			rect2.Width = size;
			rect2.Height = size;
		}
		RectangleExtensions.AlignTo(rect, ref rect2, AlignmentEnum.Center);
		return rect2;
	}

	/// <summary>
	/// Builds a diameter-sized square at the cursor through the movement vector, then centres it
	/// along the primary axis within the area.
	/// </summary>
	private Rectangle GetBubbleRectangle(int size, Point point, Rectangle rect)
	{
		Size size2 = GetMovementVector().Size(size, size);
		Rectangle rect2 = GetMovementVector().Rectangle(point, size2);
		rect2 = GetMovementVector().AlignChildPrimary(rect, rect2, VerticalAlignment.Center);
		return rect2;
	}

	/// <summary>
	/// The clip is set inside a graphics container, so EndContainer restores the previous clip.
	/// Rectangles are marked valid only when fully inside. Marks are valid when inside or
	/// overlapping and failed otherwise. Events are reset on each item, and the validator always
	/// returns true.
	/// </summary>
	private void ClipToArea(CoordinateValidatingMap root, Rectangle rect)
	{
		Rectangle found = rect;
		root.SetValidator((rectangles, marks) =>
		{
			GraphicsContainer graphicsContainer = this.GetGraphics().BeginContainer();
			this.GetGraphics().SetClip(found);
			foreach (CoordinateRectangle current in rectangles)
			{
				if (RectangleExtensions.Contains(found, current.GetMaxSize()))
				{
					current.MarkRectangleAsValid();
				}
				current.ResetAllEvents();
			}
			foreach (CoordinateOMR mark in marks)
			{
				Rectangle maxSize = mark.GetMaxSize();
				if (RectangleExtensions.Contains(found, maxSize) || found.IntersectsWith(maxSize))
				{
					mark.MarkRectangleAsValid();
				}
				else
				{
					mark.MarkAsFailed();
				}
				mark.ResetAllEvents();
			}
			this.GetGraphics().EndContainer(graphicsContainer);
			return true;
		});
	}

	/// <summary>
	/// Maps the size enum to a pixel diameter: 40, 50, 80 or 100 for the four named sizes, 60 for
	/// any other value.
	/// </summary>
	internal static int GetBubbleDiameter(BubbleSize bubbleSize)
	{
		int bubbleSize2 = 60;
		if (bubbleSize == BubbleSize.Extrasmall)
		{
			bubbleSize2 = 40;
		}
		else if (bubbleSize == BubbleSize.Small)
		{
			bubbleSize2 = 50;
		}
		else if (bubbleSize == BubbleSize.Large)
		{
			bubbleSize2 = 80;
		}
		else if (bubbleSize == BubbleSize.Extralarge)
		{
			bubbleSize2 = 100;
		}
		return bubbleSize2;
	}

	private sealed class LabelledColumnContext
	{
		public BubbleSheetRenderer owner;

		public Font font;

		public BubbleSpec config;
	}

	/// <summary>
	/// Shared by every bubble of one BuildBubbleArray call so deferred callbacks can reach the
	/// renderer, font and config.
	/// </summary>
	private sealed class BubbleArrayContext
	{
		public BubbleSheetRenderer owner;

		public Font font;

		public BubbleArrayConfig config;
	}

	private sealed class BubbleDrawContext
	{
		public string answerValue;

		public string recognitionValue;

		public BubbleArrayContext context;

		/// <summary>
		/// Draws the answer text centred with the aux pen's brush, then the outline with the main
		/// pen; an unsupported type throws before handlers run, and handlers get the recognition
		/// value with recognized set to true.
		/// </summary>
		internal void DrawBubble(Rectangle area)
		{
			TextDrawingExtensions.DrawCentered(this.context.owner.GetGraphics(), this.context.font, this.context.owner.GetAuxPen().Brush, this.answerValue, area);
			if (this.context.config.BubbleType == BubbleType.Round)
			{
				this.context.owner.GetGraphics().DrawEllipse(this.context.owner.GetPen(), area);
			}
			else if (this.context.config.BubbleType == BubbleType.Square)
			{
				this.context.owner.GetGraphics().DrawRectangle(this.context.owner.GetPen(), area);
			}
			else
			{
				throw new InvalidConfigurationException(StringResolver.Lookup(-1098458676) + this.context.config.BubbleType);
			}
			this.context.owner.bubbleDrawn?.Invoke(this.recognitionValue, area, true);
		}
	}

	private sealed class LabelledBubbleDrawContext
	{
		public string labelText;

		public string recognitionValue;

		public LabelledColumnContext columnContext;

		/// <summary>
		/// Same sequence as DrawBubble, using the label text and the column config.
		/// </summary>
		internal void DrawLabelledBubble(Rectangle area)
		{
			TextDrawingExtensions.DrawCentered(this.columnContext.owner.GetGraphics(), this.columnContext.font, this.columnContext.owner.GetAuxPen().Brush, this.labelText, area);
			if (this.columnContext.config.GetBubbleType() == BubbleType.Round)
			{
				this.columnContext.owner.GetGraphics().DrawEllipse(this.columnContext.owner.GetPen(), area);
			}
			else if (this.columnContext.config.GetBubbleType() == BubbleType.Square)
			{
				this.columnContext.owner.GetGraphics().DrawRectangle(this.columnContext.owner.GetPen(), area);
			}
			else
			{
				throw new InvalidConfigurationException(StringResolver.Lookup(-1098458676) + this.columnContext.config.GetBubbleType());
			}
			this.columnContext.owner.bubbleDrawn?.Invoke(this.recognitionValue, area, true);
		}
	}

	internal delegate void DrawAreaHandler(Rectangle area);

	internal delegate void RecognizedBubbleHandler(string value, Rectangle area, bool recognized);
}
