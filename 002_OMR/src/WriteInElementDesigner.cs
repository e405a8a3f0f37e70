/*
 * Lays out a write-in field as a bordered box plus hint text and registers the result as a clip
 * area with the template creator. The fixed layout sizes the box from a measured sample string and
 * places the hint and a trailing gap after it. The adaptive layout puts the hint at the bottom of
 * the available area and fills the rest with the box. Border and hint drawing wait for map
 * validation. When the element sits inside an answer element, validating the parent's bounds adds
 * a bubble to the clip area.
 */
using System.Drawing;
using Aspose.OMR.Generation;
using Aspose.OMR.Generation.Config.Attributes;
using Aspose.OMR.Generation.Config.Elements;
using Aspose.OMR.Generation.Config.Enums;
using Aspose.OMR.Generation.CoordinateMapping;
using Aspose.OMR.Generation.Designers;
using Aspose.OMR.Generation.Drawers;
using Aspose.OMR.Generation.MovementVectors;

internal sealed class WriteInElementDesigner : BaseElementDesigner
{
	private readonly WriteInConfig config;

	private readonly Graphics graphics;

	private readonly TemplateCreator templateCreator;

	private readonly DefaultSetter defaultSetter;

	private readonly StringFormat stringFormat;

	private readonly ImageDrawer imageDrawer;

	private BubbleFieldElement clipArea;

	private VerticalChoiceBoxDesigner choiceBoxDesigner;

	// Constructor
	public WriteInElementDesigner(BaseMovementVector movementVector, WriteInConfig config, Graphics graphics, TemplateCreator templateCreator, DefaultSetter defaultSetter, ImageDrawer imageDrawer)
		: base(movementVector)
	{
		this.config = config;
		this.graphics = graphics;
		this.templateCreator = templateCreator;
		this.defaultSetter = defaultSetter;
		this.imageDrawer = imageDrawer;
		// Hint text is centred both horizontally and vertically in its rectangle.
		this.stringFormat = new StringFormat();
		this.GetStringFormat().Alignment = StringAlignment.Center;
		this.GetStringFormat().LineAlignment = StringAlignment.Center;
	}

	private WriteInConfig GetConfig()
	{
		return this.config;
	}

	private Graphics GetGraphics()
	{
		return this.graphics;
	}

	private TemplateCreator GetTemplateCreator()
	{
		return this.templateCreator;
	}

	private DefaultSetter GetDefaultSetter()
	{
		return this.defaultSetter;
	}

	private StringFormat GetStringFormat()
	{
		return this.stringFormat;
	}

	private ImageDrawer GetImageDrawer()
	{
		return this.imageDrawer;
	}

	private BubbleFieldElement GetClipArea()
	{
		return this.clipArea;
	}

	private void SetClipArea(BubbleFieldElement value)
	{
		this.clipArea = value;
	}

	private VerticalChoiceBoxDesigner GetChoiceBoxDesigner()
	{
		return this.choiceBoxDesigner;
	}

	private void SetChoiceBoxDesigner(VerticalChoiceBoxDesigner value)
	{
		this.choiceBoxDesigner = value;
	}

	internal override CoordinateMap Allocate(CoordinateMap map)
	{
		// Current must be set first, since both layout paths read its maximum size and add
		// graphics to it.
		base.Current = map;
		if (this.GetConfig().Adaptive)
		{
			return this.AllocateAdaptive();
		}

		Rectangle initialCursor = base.MovementVector.GetStartCursor(
		base.Current.GetMaxSize()
		);
		Rectangle bounds = initialCursor;
		// The box takes the minimum primary size and is 40 shorter than the cursor on the
		// secondary axis.
		bounds.Size = base.MovementVector.SetPrimaryAxis(
		bounds.Size,
		this.GetMinimumPrimarySize()
		);
		Rectangle primaryAxis = bounds;
		primaryAxis.Size = base.MovementVector.UpdateSecondaryAxis(
		bounds.Size,
		-40
		);
		BorderAttributes borderAttributes = BorderAttributes.FromWriteIn(
		this.GetConfig()
		);
		CoordinateRectangle coordinateRectangle = base.Current.AddGraphic(
		StringResolver.Lookup(-1098460549),
		primaryAxis,
		-1
		);
		// Border drawing waits until the map validates the box's rectangle.
		coordinateRectangle.OnSuccessfullValidation += (rect) => BorderDrawing.DrawBorder(this.GetGraphics(), rect, borderAttributes);
		TextStyle textStyle = TextStyle.FromWriteInConfig(
		this.GetConfig()
		);
		Font font = textStyle.CreateFont();
		Brush brush = textStyle.CreateBrush(
		this.GetDefaultSetter()
		);
		// The hint follows the box and is sized to its measured text in the configured font.
		Rectangle rect3 = base.MovementVector.GetNextPrimary(
		primaryAxis
		);
		rect3.Size = base.MovementVector.MeasureString(
		this.GetGraphics(),
		this.GetConfig().Hint,
		font
		);
		CoordinateRectangle coordinateRectangle2 = base.Current.AddGraphic(
		StringResolver.Lookup(-1098460135),
		rect3,
		-1
		);
		coordinateRectangle2.OnSuccessfullValidation += (rect) => this.DrawHint(rect, font, brush);
		Rectangle rect2 = base.MovementVector.GetNextPrimary(
		rect3
		);
		// A gap as long as the image drawer's right offset follows the hint; it is registered with
		// no draw handler.
		rect2.Size = base.MovementVector.UpdatePrimaryAxis(
		rect2.Size,
		this.GetImageDrawer().rightOffset
		);
		base.Current.AddGraphic(
		StringResolver.Lookup(-1098460062),
		rect2,
		-1
		);
		// The clip area uses bounds as returned by AssertIncluded with the trailing gap.
		bounds = RectangleExtensions.AssertIncluded(
		bounds,
		rect2
		);
		BubbleFieldElement clipArea = this.GetTemplateCreator().AddClipArea(
		this.GetConfig().Name,
		bounds,
		this.GetConfig().Required,
		base.Current,
		false
		);
		// Inside an answer element with bounds, validating those bounds adds a bubble named after
		// that element's config to this clip area.
		AnswerElementDesigner parent = base.GetParent<AnswerElementDesigner>();
		if (parent != null && parent.GetCoordinateBounds() != null)
		{
			string pageName = parent.GetConfigName();
			parent.GetCoordinateBounds().OnSuccessfullValidation += (rect) => clipArea.AddBubble(pageName, rect, true);
		}

		return base.Current;
	}

	/// <summary>
	/// Draws the hint once, then disposes the font and any brush that is not the shared default.
	/// </summary>
	private void DrawHint(Rectangle rect, Font font, Brush brush)
	{
		// Runs from a validation handler; the font is disposed right after drawing, so the same
		// font cannot draw again.
		base.MovementVector.DrawString(this.GetGraphics(), this.GetConfig().Hint, font, brush, rect, this.GetStringFormat());
		font.Dispose();
		if (brush != this.GetDefaultSetter().TextBrush)
		{
			brush.Dispose();
		}
	}

	private CoordinateMap AllocateAdaptive()
	{
		// Places the hint, padded by 20 on one side, at the bottom of the full area, then gives
		// the remaining space to the box.
		Rectangle maxSize = base.Current.GetMaxSize();
		Rectangle rectangle = base.MovementVector.AddPadding(
		maxSize,
		20,
		0,
		0,
		0
		);
		TextStyle textStyle = TextStyle.FromWriteInConfig(
		this.GetConfig()
		);
		Font font = textStyle.CreateFont();
		Brush brush = textStyle.CreateBrush(
		this.GetDefaultSetter()
		);
		rectangle.Size = base.MovementVector.MeasureString(
		this.GetGraphics(),
		this.GetConfig().Hint,
		font
		);
		rectangle = base.MovementVector.AlignChildPrimary(
		maxSize,
		rectangle,
		VerticalAlignment.Bottom
		);
		CoordinateRectangle coordinateRectangle = base.Current.AddGraphic(
		StringResolver.Lookup(-1098460135),
		rectangle,
		-1
		);
		coordinateRectangle.OnSuccessfullValidation += (rect) => this.DrawHint(rect, font, brush);
		// The box is the area minus the hint's primary extent at the end, padded by 20 on two
		// sides.
		Rectangle base2 = base.MovementVector.SubractPrimaryFromEnd(
		maxSize,
		rectangle
		);
		base2 = base.MovementVector.AddPadding(
		base2,
		20,
		20,
		0,
		0
		);
		BorderAttributes borderAttributes = BorderAttributes.FromWriteIn(
		this.GetConfig()
		);
		CoordinateRectangle coordinateRectangle2 = base.Current.AddGraphic(
		StringResolver.Lookup(-1098460549),
		base2,
		-1
		);
		coordinateRectangle2.OnSuccessfullValidation += (rect) => BorderDrawing.DrawBorder(this.GetGraphics(), rect, borderAttributes);
		// Unlike the fixed layout, the clip area covers the whole available area.
		Rectangle bounds = maxSize;
		BubbleFieldElement clipArea = this.GetTemplateCreator().AddClipArea(
		this.GetConfig().Name,
		bounds,
		this.GetConfig().Required,
		base.Current,
		false
		);
		AnswerElementDesigner parent = base.GetParent<AnswerElementDesigner>();
		if (parent != null && parent.GetCoordinateBounds() != null)
		{
			string pageName = parent.GetConfigName();
			parent.GetCoordinateBounds().OnSuccessfullValidation += (rect) => clipArea.AddBubble(pageName, rect, true);
		}

		return base.Current;
	}

	/// <summary>
	/// Doubles the primary extent of a looked-up sample string measured in the default text font;
	/// e.g. 120 gives 240.
	/// </summary>
	private int GetMinimumPrimarySize()
	{
		Size size = base.MovementVector.MeasureString(
		this.GetGraphics(),
		StringResolver.Lookup(-1098459266),
		this.GetDefaultSetter().TextFont
		);
		int primaryValue = base.MovementVector.GetPrimaryValue(
		size
		);
		return primaryValue * 2;
	}
}
