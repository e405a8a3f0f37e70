/*
 * Lays out a numeric bubble grid on a bubble-sheet page and records each reported bubble in a
 * BubbleSection. Allocate places the grid at the movement vector's start cursor unless Config.X or
 * Config.Y override it. It draws Config.ColumnsCount columns with one bubble per entry of
 * Config.Values, then one extra column per Config.ExtraColumns entry holding group labels and
 * dividers. The movement vector supplies the primary axis along a column and the secondary axis
 * between columns. Divider text and marks are registered as graphics in the coordinate map and
 * drawn in their validation callbacks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using Aspose.OMR.Exceptions;
using Aspose.OMR.Generation;
using Aspose.OMR.Generation.CoordinateMapping;
using Aspose.OMR.Generation.Designers;
using Aspose.OMR.Generation.Drawers.Helpers;
using Aspose.OMR.Generation.MovementVectors;
using StringFormat = System.Drawing.StringFormat;

internal sealed class NumericGridDesigner : BaseElementDesigner
{
	private readonly BubbleSheetConfig config;

	private readonly Graphics graphics;

	private readonly TemplateCreator templateCreator;

	private readonly DefaultSetter defaultSetter;

	private readonly PageRendererBase renderer;

	private readonly StringFormat format;

	/// <summary>
	/// Bubble rectangles of the most recently drawn regular column, which DrawDivider reads to
	/// place labels and dividers.
	/// </summary>
	private List<Rectangle> textboxLocations;

	private BubbleSection grid;

	private BubbleSheetRenderer valuesDrawer;

	public NumericGridDesigner(
		BaseMovementVector movementVector,
		BubbleSheetConfig nbc,
		Graphics graphics,
		TemplateCreator templateCreator,
		DefaultSetter ds,
		PageRendererBase bc)
		: base(movementVector)
	{
		config = nbc;
		this.graphics = graphics;
		this.templateCreator = templateCreator;
		defaultSetter = ds;
		renderer = bc;
		format = new StringFormat();
		Format.Alignment = StringAlignment.Center;
		Format.LineAlignment = StringAlignment.Center;
	}

	private BubbleSheetConfig Config
	{
		[DebuggerHidden]
		get
		{
			return config;
		}
	}

	private Graphics Graphics
	{
		[DebuggerHidden]
		get
		{
			return graphics;
		}
	}

	private TemplateCreator TemplateCreator
	{
		[DebuggerHidden]
		get
		{
			return templateCreator;
		}
	}

	private DefaultSetter DefaultSetter
	{
		[DebuggerHidden]
		get
		{
			return defaultSetter;
		}
	}

	private PageRendererBase Renderer
	{
		[DebuggerHidden]
		get
		{
			return renderer;
		}
	}

	private StringFormat Format
	{
		[DebuggerHidden]
		get
		{
			return format;
		}
	}

	private List<Rectangle> TextboxLocations
	{
		[DebuggerHidden]
		get
		{
			return textboxLocations;
		}
		[DebuggerHidden]
		set
		{
			textboxLocations = value;
		}
	}

	private BubbleSection Grid
	{
		[DebuggerHidden]
		get
		{
			return grid;
		}
		[DebuggerHidden]
		set
		{
			grid = value;
		}
	}

	private BubbleSheetRenderer ValuesDrawer
	{
		[DebuggerHidden]
		get
		{
			return valuesDrawer;
		}
		[DebuggerHidden]
		set
		{
			valuesDrawer = value;
		}
	}

	internal override CoordinateMap Allocate(CoordinateMap map)
	{
		Current = map;
		Rectangle rectangle = MovementVector.GetStartCursor(Current.GetMaxSize());
		if (Config.X >= 0)
		{
			rectangle.X = Config.X;
		}
		if (Config.Y >= 0)
		{
			rectangle.Y = Config.Y;
		}
		Grid = TemplateCreator.AddNumericGrid(Config.Name, rectangle, Current);
		// Capacity covers one bubble per value in every regular and extra column.
		Grid.Bubbles = new List<BubbleData>(Config.ColumnsCount * Config.Values.Count + Config.ExtraColumns.Length * Config.Values.Count);
		ValuesDrawer = new BubbleSheetRenderer(Graphics, DefaultSetter.NumberFont, TemplateCreator, MovementVector, DefaultSetter.BubblePen, DefaultSetter.BlackPen);
		// Each bubble the renderer reports is added to Grid through AddToChildList.
		ValuesDrawer.AddDrawHandler(new BubbleSheetRenderer.RecognizedBubbleHandler(AddToChildList));
		int num = BubbleSheetRenderer.GetBubbleDiameter(Config.BubbleSize);
		Point startPoint = MovementVector.GetStartPoint(rectangle);
		Size size = new Size(num, num);
		Rectangle rectangle2 = new Rectangle(startPoint, size);
		// After each column the cursor moves one diameter plus 15 along the secondary axis and
		// returns to the start on the primary axis.
		for (int i = 0; i < Config.ColumnsCount; i = checked(i + 1))
		{
			DrawTextboxes(ref rectangle2);
			rectangle2.Location = MovementVector.UpdateSecondaryAxis(rectangle2.Location, checked(num + 15));
			rectangle2.Location = MovementVector.SetPrimaryAxis(rectangle2.Location, startPoint);
		}
		checked
		{
			// Extra columns reuse TextboxLocations from the last regular column, so at least one
			// regular column must be drawn before them.
			for (int j = 0; j < Config.ExtraColumns.Length; j++)
			{
				DrawDivider(ref rectangle2, Config.ExtraColumns[j]);
				rectangle2.Location = MovementVector.UpdateSecondaryAxis(rectangle2.Location, num + 15);
				rectangle2.Location = MovementVector.SetPrimaryAxis(rectangle2.Location, startPoint);
			}
			return Current;
		}
	}

	private void DrawDivider(ref Rectangle offset, string[] groups)
	{
		// The group count may not exceed half the value count, with a floor of one; with 10 values
		// up to 5 groups pass, and more throw InvalidConfigurationException naming the grid.
		int increment = Math.Max(
			1, PrecisionHelper.FloorToInt(Config.Values.Count / 2));
		if (increment < groups.Length)
		{
			throw new InvalidConfigurationException(
				string.Concat(
					StringResolver.Lookup(-1098459866) + Config.Name,
					StringResolver.Lookup(-1098459893) + groups.Length,
					StringResolver.Lookup(-1098459789) + increment));
		}
		// groups must not be empty, since the integer division by its length would throw.
		int step = Math.Max(
			1, PrecisionHelper.FloorToInt(Config.Values.Count / groups.Length));
		checked
		{
			for (int i = 1; i <= groups.Length; i++)
			{
				// Each group's label sits near the middle of its run of step rows, with its
				// divider one row earlier. With 10 values and 2 groups, step is 5, so labels use
				// rows 3 and 8 and dividers use rows 2 and 7.
				int num = i * step - PrecisionHelper.FloorToInt(step / 2f);
				Rectangle rectangle = TextboxLocations[num];
				// Only the secondary-axis position comes from offset, so the mark lands in the
				// extra column at a regular row's position.
				rectangle.Location = MovementVector.SetSecondaryAxis(
					rectangle.Location, offset.Location);
				string number = groups[i - 1];
				string text = GetRelativeValue(number);
				// The label bubble carries an empty value and the computed fraction as its text.
				Current += ValuesDrawer.BuildLabelledColumns(
					rectangle,
					BubbleSpec.FromValueAndLabel(Config, string.Empty, text), DefaultSetter.NumberFont);
				Rectangle rectangle2 = TextboxLocations[num - 1];
				rectangle2.Location = MovementVector.SetSecondaryAxis(
					rectangle2.Location, offset.Location);
				DrawDividerLine(rectangle2, number);
			}
		}
	}

	private string GetRelativeValue(string value)
	{
		if (string.IsNullOrWhiteSpace(value))
		{
			return string.Empty;
		}
		// The first integer part is divided by each later integer part, so "1/4" gives 0.25 and
		// "3/0" gives an infinite value; parts that do not parse are skipped.
		string[] array = value.Split('/', '\\');
		if (array == null || array.Length == 0)
		{
			return string.Empty;
		}
		// float.MinValue marks that the first part did not parse; in that case later parts are
		// not applied, so the sentinel check below returns an empty string.
		float num = float.MinValue;
		checked
		{
			for (int i = 0; i < array.Length; i++)
			{
				if (int.TryParse(array[i], out int result))
				{
					if (i == 0)
					{
						num = result;
					}
					else if (num != float.MinValue)
					{
						num /= result;
					}
				}
			}
			if (num == float.MinValue)
			{
				return string.Empty;
			}
			return num.ToString(StringResolver.Lookup(-1098459809));
		}
	}

	private void DrawDividerLine(Rectangle offset, string number)
	{
		// Group names containing '/' or '\' are drawn character by character with separator lines;
		// all others are drawn as one centred string.
		if (ContainsDividerSymbols(number))
		{
			DrawDividerSymbol(offset, number);
			return;
		}
		CoordinateRectangle coordinateRectangle = Current.AddGraphic(
			StringResolver.Lookup(-1098459741), offset, -1);
		// Drawing waits until the map validates the rectangle, and it uses the rectangle passed to
		// the callback.
		coordinateRectangle.OnSuccessfullValidation += (Rectangle rect) =>
		{
			MovementVector.DrawString(
				Graphics, number, DefaultSetter.TextFont,
				DefaultSetter.TextBrush, rect, Format);
		};
	}

	private void DrawDividerSymbol(Rectangle offset, string symbol)
	{
		int num = symbol.Count(IsSeparator);
		int num2 = checked(symbol.Length - num);
		// A symbol needs at least one non-separator character and must not begin with a separator.
		if (num2 < 1)
		{
			throw new InvalidConfigurationException(StringResolver.Lookup(-1098459728) + symbol);
		}
		if (IsSeparator(symbol[0]))
		{
			throw new InvalidConfigurationException(StringResolver.Lookup(-1098459679) + symbol);
		}
		// Each non-separator character gets one section along the primary axis, and one font sized
		// for the first section serves them all.
		List<Rectangle> list = MovementVector.DivideIntoPrimarySections(
			offset, num2);
		Font font = LocateIdealFont(list[0], out Size size);
		int num3 = 0;
		for (int i = 0; i < symbol.Length; i = checked(i + 1))
		{
			char value = symbol[i];
			if (!IsSeparator(value))
			{
				CoordinateRectangle coordinateRectangle = Current.AddGraphic(
					StringResolver.Lookup(-1098459702), list[num3], -1);
				coordinateRectangle.OnSuccessfullValidation += (Rectangle rect) =>
				{
					MovementVector.DrawString(
						Graphics, value.ToString(), font, DefaultSetter.TextBrush,
						rect, Format);
				};
				num3 = checked(num3 + 1);
			}
			else
			{
				// A separator draws a line at the start of the next character's section, clamped
				// to the last section; in "1/2" the line sits at the start of the section holding
				// '2'.
				num3 = Math.Min(list.Count - 1, num3);
				CoordinateRectangle coordinateRectangle2 = Current.AddGraphic(
					StringResolver.Lookup(-1098460549), list[num3], -1);
				coordinateRectangle2.OnSuccessfullValidation += (Rectangle rect) =>
				{
					Point startPoint = MovementVector.GetStartPoint(rect);
					// The line spans the section's full secondary-axis extent from its start
					// point.
					Point end = MovementVector.UpdateSecondaryAxis(
						startPoint, MovementVector.GetSecondaryValue(rect.Size));
					Graphics.DrawLine(DefaultSetter.BubblePen, startPoint, end);
				};
			}
		}
	}

	private Font LocateIdealFont(Rectangle section, out Size size)
	{
		float num = 1f;
		checked
		{
			// The scale starts at 1 and drops by 0.1 per try. The first font whose measured sample
			// is strictly smaller than the section in both dimensions is returned, and size holds
			// that measurement.
			do
			{
				Font font = new Font(
					DefaultSetter.TextFont.FontFamily,
					DefaultSetter.TextFont.Size * num, DefaultSetter.TextFont.Style);
				size = MovementVector.MeasureString(Graphics, StringResolver.Lookup(-1098459266), font);
				if (size.Width < section.Width && size.Height < section.Height)
				{
					return font;
				}
				font.Dispose();
				num -= 0.1f;
			}
			while (!(num < 0f));
			// Once the scale falls below zero no size has fitted, and the exception names the
			// grid.
			throw new InvalidConfigurationException(
				StringResolver.Lookup(-1098459682) + Config.Name);
		}
	}

	private bool ContainsDividerSymbols(string value)
	{
		string text = value;
		string text2 = text;
		for (int i = 0; i < text2.Length; i = checked(i + 1))
		{
			char value2 = text2[i];
			if (IsSeparator(value2))
			{
				return true;
			}
		}
		return false;
	}

	internal static bool IsSeparator(char character)
	{
		return character == '/' || character == '\\';
	}

	private Size DrawTextboxes(ref Rectangle offset)
	{
		Size result = offset.Size;
		TextboxLocations = new List<Rectangle>(Config.Values.Count);
		// Each value gets one bubble whose value and label are the same string. Its rectangle is
		// stored before offset advances by the secondary-axis extent plus 20 plus
		// Config.VerticalMargin.
		foreach (string text in Config.Values)
		{
			Current += ValuesDrawer.BuildLabelledColumns(
				offset, BubbleSpec.FromValueAndLabel(Config, text, text),
				DefaultSetter.NumberFont);
			TextboxLocations.Add(offset);
			int num = MovementVector.GetSecondaryValue(offset.Size) + 20 + Config.VerticalMargin;
			offset = MovementVector.Offset(offset, 0, num);
			result = MovementVector.UpdatePrimaryAxis(result, num);
		}
		// offset is passed by ref, so the caller's cursor ends past the last bubble, and the
		// returned size grows by the same step per value.
		return result;
	}

	private void AddToChildList(string value, Rectangle rect, bool rotating)
	{
		Grid.AddBubble(value, rect);
	}
}
