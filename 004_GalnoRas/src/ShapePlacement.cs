using System;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;
using Rectangle = System.Drawing.Rectangle;
using RectangleF = System.Drawing.RectangleF;
using SizeF = System.Drawing.SizeF;

/// <summary>
/// Represent a coordinates system in points.
/// </summary>
internal sealed class ShapePlacement : IRectangle, IAlignment
{
	private int left;

	private int top;

	private int width;

	private int height;

	private int row;

	private int column;

	private MeasureType locationMeasureType;

	private MeasureType sizeMeasureType;

	private HorizontalAlignment horizontalAlignment;

	private VerticalAlignment verticalAlignment;

	private Padding margin;

	private MeasureType marginMeasureType;

	private StretchMode stretch;

	private bool isReversed;

	private double millimeterScale;

	private SizeF pageSize;

	/// <summary>
	/// Default constructor
	/// </summary>
	private ShapePlacement()
	{
		// Default location (1, 1) and zero size; a zero size is replaced later by the target size
		// in ComputeBounds.
		Left = 1;
		Top = 1;
		Width = 0;
		Height = 0;
		LocationMeasureType = MeasureType.Pixels;
		SizeMeasureType = MeasureType.Pixels;
		Stretch = StretchMode.None;
		HorizontalAlignment = HorizontalAlignment.None;
		VerticalAlignment = VerticalAlignment.None;
		MarginMeasureType = MeasureType.Pixels;
		Margin = new Padding();
		SetReversed(false);
		// 72 points per inch divided by 25.4 mm per inch; the constructor from options overrides
		// it.
		SetMillimeterScale(2.8346457481384277);
	}

	/// <summary>
	/// Creates the placement from the position settings of the sign options.
	/// </summary>
	/// <param name="options">The sign options.</param>
	internal ShapePlacement(SignOptions options)
		: this()
	{
		IRectangle rectangle = options as IRectangle;
		if (rectangle != null)
		{
			Left = rectangle.Left;
			Top = rectangle.Top;
			Width = rectangle.Width;
			Height = rectangle.Height;
			// A negative width means the box extends left of Left. Negate first, then shift: Left
			// 100, Width -30 gives Left 70, Width 30.
			if (Width < 0)
			{
				Width = -Width;
				Left -= Width;
			}
			// With a reversed vertical axis the box is moved the other way, so Top becomes the
			// edge nearest the origin in both cases.
			if (Height < 0)
			{
				Height = -Height;
				if (options.IsEnabled())
				{
					Top += Height;
				}
				else
				{
					Top -= Height;
				}
			}
			LocationMeasureType = rectangle.LocationMeasureType;
			SizeMeasureType = rectangle.SizeMeasureType;
			Stretch = rectangle.Stretch;
		}
		if (options is IAlignment alignment)
		{
			HorizontalAlignment = alignment.HorizontalAlignment;
			VerticalAlignment = alignment.VerticalAlignment;
			MarginMeasureType = alignment.MarginMeasureType;
			// Cloned so this placement never shares, or alters, the Padding held by the options.
			Margin = ((alignment.Margin != null) ? ((Padding)alignment.Margin.Clone()) : new Padding());
		}
		GalnoRas.Signature.Domain.Extensions.SpreadsheetPosition spreadsheetPosition = options.GetSpreadsheetPosition();
		if (spreadsheetPosition != null)
		{
			SetRow(spreadsheetPosition.Row);
			SetColumn(spreadsheetPosition.Column);
		}
		// Set last so the scale from the options replaces the default from the private
		// constructor.
		SetMillimeterScale(options.GetPointsPerMillimeter());
		SetReversed(options.IsEnabled());
	}

	/// <summary>
	/// Left coordinate. 
	/// </summary>
	public int Left
	{
		get
		{
			return left;
		}
		set
		{
			left = value;
		}
	}

	/// <summary>
	/// Top coordinate.
	/// </summary>
	public int Top
	{
		get
		{
			return top;
		}
		set
		{
			top = value;
		}
	}

	/// <summary>
	/// A width measured in points.
	/// </summary>
	public int Width
	{
		get
		{
			return width;
		}
		set
		{
			width = value;
		}
	}

	/// <summary>
	/// A height measured in points.
	/// </summary>
	public int Height
	{
		get
		{
			return height;
		}
		set
		{
			height = value;
		}
	}

	/// <summary>
	/// Gets the spreadsheet row index.
	/// </summary>
	public int Row()
	{
		return row;
	}

	/// <summary>
	/// Sets the spreadsheet row index.
	/// </summary>
	public void SetRow(int value)
	{
		row = value;
	}

	/// <summary>
	/// Gets the spreadsheet column index.
	/// </summary>
	public int Column()
	{
		return column;
	}

	/// <summary>
	/// Sets the spreadsheet column index.
	/// </summary>
	public void SetColumn(int value)
	{
		column = value;
	}

	/// <summary>
	/// The unit of measure used to measure the <see cref="Left" /> and <see cref="Top" /> properties.
	/// </summary>
	public MeasureType LocationMeasureType
	{
		get
		{
			return locationMeasureType;
		}
		set
		{
			locationMeasureType = value;
		}
	}

	/// <summary>
	/// The unit of measure used to measure the <see cref="Width" /> and <see cref="Height" /> properties.
	/// </summary>
	public MeasureType SizeMeasureType
	{
		get
		{
			return sizeMeasureType;
		}
		set
		{
			sizeMeasureType = value;
		}
	}

	/// <inheritdoc cref="P:GalnoRas.Signature.Domain.IAlignment.HorizontalAlignment" />
	public HorizontalAlignment HorizontalAlignment
	{
		get
		{
			return horizontalAlignment;
		}
		set
		{
			horizontalAlignment = value;
		}
	}

	/// <inheritdoc cref="P:GalnoRas.Signature.Domain.IAlignment.VerticalAlignment" />
	public VerticalAlignment VerticalAlignment
	{
		get
		{
			return verticalAlignment;
		}
		set
		{
			verticalAlignment = value;
		}
	}

	/// <inheritdoc cref="P:GalnoRas.Signature.Domain.IAlignment.Margin" />
	public Padding Margin
	{
		get
		{
			return margin;
		}
		set
		{
			margin = value;
		}
	}

	/// <inheritdoc cref="P:GalnoRas.Signature.Domain.IAlignment.MarginMeasureType" />
	public MeasureType MarginMeasureType
	{
		get
		{
			return marginMeasureType;
		}
		set
		{
			marginMeasureType = value;
		}
	}

	/// <summary>
	/// The stretch mode.
	/// </summary>
	public StretchMode Stretch
	{
		get
		{
			return stretch;
		}
		set
		{
			stretch = value;
		}
	}

	/// <summary>
	/// Gets whether a horizontal alignment is set.
	/// </summary>
	public bool IsLeftAnchored()
	{
		return AlignmentMapper.HasHorizontalAlignment(this);
	}

	/// <summary>
	/// Gets whether a vertical alignment is set.
	/// </summary>
	public bool IsTopAnchored()
	{
		return AlignmentMapper.HasVerticalAlignment(this);
	}

	/// <summary>
	/// Gets whether the vertical axis is reversed.
	/// </summary>
	public bool IsReversed()
	{
		return isReversed;
	}

	/// <summary> 
	/// Sets whether the vertical axis is reversed.
	/// </summary>
	public void SetReversed(bool value)
	{
		isReversed = value;
	}

	/// <summary>
	/// Gets the number of points per millimeter.
	/// </summary>
	public double MillimeterScale()
	{
		return millimeterScale;
	}

	/// <summary>
	/// Sets the number of points per millimeter.
	/// </summary>
	public void SetMillimeterScale(double value)
	{
		millimeterScale = value;
	}

	/// <summary>
	/// Gets page size measured in points.
	/// </summary>
	private SizeF GetPageSize()
	{
		return pageSize;
	}

	/// <summary>
	/// Sets page size measured in points.
	/// </summary>
	private void SetPageSize(SizeF value)
	{
		pageSize = value;
	}

	/// <summary>
	/// Gets ratio related to <paramref name="dim" />
	/// </summary>
	/// <param name="dim">A unit of measure.</param>
	/// <returns>Ratio of document width measured in points to <paramref name="dim" />.</returns>
	internal double GetWidthScale(MeasureType dim)
	{
		double result = 1.0;
		if (dim == MeasureType.Percents)
		{
			// Percent values depend on the page size, so a page size must be set before
			// ComputeBounds; until then it is zero and every percent maps to 0. Page 600 wide: 10%
			// gives 10 * 6 = 60.
			result = GetPageSize().Width / 100f;
		}
		if (dim == MeasureType.Millimeters)
		{
			result = MillimeterScale();
		}
		return result;
	}

	/// <summary>
	/// Gets ratio related to <paramref name="dim" />
	/// </summary>
	/// <param name="dim">A unit of measure.</param>
	/// <returns>Ratio of document height measured in points to <paramref name="dim" />.</returns>
	internal double GetHeightScale(MeasureType dim)
	{
		double result = 1.0;
		if (dim == MeasureType.Percents)
		{
			result = GetPageSize().Height / 100f;
		}
		if (dim == MeasureType.Millimeters)
		{
			result = MillimeterScale();
		}
		return result;
	}

	/// <summary>
	/// Rounds a value to whole pixels.
	/// </summary>
	/// <param name="value">The value to round.</param>
	internal int ToPixels(double value)
	{
		return (int)Math.Round(value);
	}

	/// <summary>
	/// Calculates the bounding-rectangle.
	/// </summary>
	internal RectangleF ComputeBounds(int targetWidth, int targetHeight)
	{
		// Margins, location and size may each use a different unit, so each is scaled separately
		// before the alignment step.
		RectangleF result = default(Rectangle);
		double widthScale = GetWidthScale(MarginMeasureType);
		double heightScale = GetHeightScale(MarginMeasureType);
		// Converts a copy so repeated calls never rescale Margin itself.
		Padding padding = (Padding)Margin.Clone();
		if (MarginMeasureType != MeasureType.Pixels)
		{
			padding.Top = ToPixels((double)padding.Top * heightScale);
			padding.Bottom = ToPixels((double)padding.Bottom * heightScale);
			padding.Left = ToPixels((double)padding.Left * widthScale);
			padding.Right = ToPixels((double)padding.Right * widthScale);
		}
		// Used only by the centered cases: a larger left margin shifts a centered box right. Left
		// 30, Right 10 gives +20.
		int horizontalOffset = padding.Left - padding.Right;
		int verticalOffset = padding.Top - padding.Bottom;
		widthScale = GetWidthScale(LocationMeasureType);
		heightScale = GetHeightScale(LocationMeasureType);
		int positionTop = Top;
		if (LocationMeasureType != MeasureType.Pixels)
		{
			positionTop = ToPixels(heightScale * (double)positionTop);
		}
		int positionLeft = Left;
		if (LocationMeasureType != MeasureType.Pixels)
		{
			positionLeft = ToPixels(widthScale * (double)positionLeft);
		}
		widthScale = GetWidthScale(SizeMeasureType);
		heightScale = GetHeightScale(SizeMeasureType);
		int boxWidth = Width;
		if (SizeMeasureType != MeasureType.Pixels)
		{
			boxWidth = ToPixels(widthScale * (double)boxWidth);
		}
		// Conversion comes first, so a zero size in any unit falls back to the target size.
		boxWidth = ((boxWidth != 0) ? boxWidth : targetWidth);
		// Stretching replaces both the size and the position: page width minus both margins,
		// starting at the left margin.
		if (Stretch == StretchMode.PageWidth || Stretch == StretchMode.PageArea)
		{
			SizeF size = GetPageSize();
			boxWidth = (int)size.Width;
			boxWidth -= padding.Left + padding.Right;
			positionLeft = padding.Left;
		}
		int boxHeight = Height;
		if (SizeMeasureType != MeasureType.Pixels)
		{
			boxHeight = ToPixels(heightScale * (double)boxHeight);
		}
		boxHeight = ((boxHeight != 0) ? boxHeight : targetHeight);
		if (Stretch == StretchMode.PageHeight || Stretch == StretchMode.PageArea)
		{
			SizeF size = GetPageSize();
			boxHeight = (int)size.Height;
			boxHeight -= padding.Top + padding.Bottom;
			// On a reversed axis the default case mirrors this, so the box still keeps the top
			// margin above it.
			positionTop = padding.Top;
		}
		result.Width = boxWidth;
		result.Height = boxHeight;
		switch (HorizontalAlignment)
		{
		case HorizontalAlignment.Center:
		{
			SizeF size = GetPageSize();
			// boxWidth / 2 is integer division: page 600, box 201, offset 10 gives 300 - 100 + 10
			// = 210.
			result.X = size.Width / 2f - (float)(boxWidth / 2) + (float)horizontalOffset;
			break;
		}
		case HorizontalAlignment.Right:
		{
			SizeF size = GetPageSize();
			result.X = size.Width - (float)boxWidth - (float)padding.Right;
			break;
		}
		case HorizontalAlignment.Left:
			result.X = padding.Left;
			break;
		default:
			result.X = positionLeft;
			break;
		}
		switch (VerticalAlignment)
		{
		case VerticalAlignment.Top:
			// A reversed axis counts Y from the bottom edge: page 800, box 100, top margin 20
			// gives Y = 680.
			if (IsReversed())
			{
				SizeF size = GetPageSize();
				result.Y = size.Height - (float)boxHeight - (float)padding.Top;
			}
			else
			{
				result.Y = padding.Top;
			}
			break;
		case VerticalAlignment.Center:
		{
			if (IsReversed())
			{
				SizeF size = GetPageSize();
				// The offset is subtracted here because the axis is flipped, so the box still
				// moves away from the larger margin.
				result.Y = size.Height / 2f - (float)(boxHeight / 2) - (float)verticalOffset;
			}
			else
			{
				SizeF size = GetPageSize();
				result.Y = size.Height / 2f - (float)(boxHeight / 2) + (float)verticalOffset;
			}
			break;
		}
		case VerticalAlignment.Bottom:
			if (IsReversed())
			{
				result.Y = padding.Bottom;
			}
			else
			{
				SizeF size = GetPageSize();
				result.Y = size.Height - (float)boxHeight - (float)padding.Bottom;
			}
			break;
		default:
			// Without alignment, Top is measured from the top edge and then mirrored on a reversed
			// axis: page 800, box 100, Top 50 gives 650.
			if (IsReversed())
			{
				SizeF size = GetPageSize();
				result.Y = size.Height - (float)boxHeight - (float)positionTop;
			}
			else
			{
				result.Y = positionTop;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Calculates the bounding-rectangle and returns coordinates as integer.
	/// </summary>
	internal Rectangle ComputeRoundedBounds(int targetWidth, int targetHeight)
	{
		RectangleF rectangleF = ComputeBounds(targetWidth, targetHeight);
		// Casts truncate toward zero rather than round: 12.7 becomes 12, -0.5 becomes 0.
		return new Rectangle((int)rectangleF.X, (int)rectangleF.Y, (int)rectangleF.Width, (int)rectangleF.Height);
	}

	/// <summary>
	/// Finds the cell and the offsets inside it where the bounding-rectangle starts.
	/// </summary>
	/// <param name="worksheet">The worksheet.</param>
	/// <param name="targetWidth">The default width.</param>
	/// <param name="targetHeight">The default height.</param>
	internal PageMargins BuildCellAnchor(Aspose.Cells.Worksheet worksheet, int targetWidth, int targetHeight)
	{
		// The PageMargins fields carry the anchor: LeftMargin is the row, TopMargin the offset in
		// it, RightMargin the column, BottomMargin the offset in it, HeaderMargin and FooterMargin
		// the width and height.
		PageMargins anchor = new PageMargins();
		int rowIndex;
		int columnIndex;
		Rectangle rectangle = ComputeRoundedBounds(targetWidth, targetHeight);
		// An explicit row is used only without a vertical alignment and when it is above 0; row 0
		// falls back to the pixel scan.
		if (!IsTopAnchored() && Row() > 0)
		{
			anchor.LeftMargin = Row();
			anchor.TopMargin = 0;
		}
		else
		{
			double rowsHeight = 0.0;
			for (rowIndex = 0; rowIndex < 1048576; rowIndex++)
			{
				double previousHeight = rowsHeight;
				rowsHeight += worksheet.Cells.GetRowHeightPixel(rowIndex);
				// Strict comparison: heights 20, 20 and Top 30 give row 1 with offset 10; Top
				// exactly 20 gives row 1 with offset 0. If no row reaches Top, the anchor keeps
				// its defaults.
				if (rowsHeight > (double)rectangle.Top)
				{
					anchor.LeftMargin = rowIndex;
					anchor.TopMargin = rectangle.Top - (int)previousHeight;
					break;
				}
			}
		}
		if (!IsLeftAnchored() && Column() > 0)
		{
			anchor.RightMargin = Column();
			anchor.BottomMargin = 0;
		}
		else
		{
			double columnsWidth = 0.0;
			for (columnIndex = 0; columnIndex < 16384; columnIndex++)
			{
				double previousWidth = columnsWidth;
				columnsWidth += worksheet.Cells.GetColumnWidthPixel(columnIndex);
				// Same rule as for rows: the first column whose running width passes Left holds
				// the box.
				if (columnsWidth > (double)rectangle.Left)
				{
					anchor.RightMargin = columnIndex;
					anchor.BottomMargin = rectangle.Left - (int)previousWidth;
					break;
				}
			}
		}
		anchor.HeaderMargin = rectangle.Width;
		anchor.FooterMargin = rectangle.Height;
		return anchor;
	}

	/// <summary>
	/// Calculates a bounding-rectangle of fixed height spanning the page width.
	/// </summary>
	/// <param name="targetWidth">The default width.</param>
	internal RectangleF ComputeFallbackBounds(int targetWidth)
	{
		SizeF sizeF = GetPageSize();
		RectangleF result = default(Rectangle);
		result.Y = 0f;
		result.X = (sizeF.Height - 100f) / 2f;
		result.Height = 100f;
		sizeF = GetPageSize();
		result.Width = sizeF.Width;
		return result;
	}

	/// <summary>
	/// Takes the page size from an image.
	/// </summary>
	/// <param name="image">The image.</param>
	internal void SetSizeFromImage(SelneNo.Image image)
	{
		SetPageSize(new SizeF(image.Width, image.Height));
	}

	/// <summary>
	/// Takes the page size from a PDF page.
	/// </summary>
	/// <param name="page">The page.</param>
	internal void SetSizeFromPage(DraneZo.Page page)
	{
		SetPageSize(new SizeF((float)page.Rect.Width, (float)page.Rect.Height));
	}

	/// <summary>
	/// Sets the page size.
	/// </summary>
	/// <param name="size">The page size.</param>
	internal void ApplySize(SizeF size)
	{
		SetPageSize(size);
	}

	/// <summary>
	/// Takes the page size and the millimeter scale from the used cells of a worksheet.
	/// </summary>
	/// <param name="worksheet">The worksheet.</param>
	internal void SetSizeFromWorksheet(Aspose.Cells.Worksheet worksheet)
	{
		int totalWidth = 0;
		int index;
		// An empty worksheet gets a fixed page size and keeps its millimeter scale.
		if (worksheet.Cells.MaxColumn < 0 || worksheet.Cells.MaxRow < 0)
		{
			SetPageSize(new SizeF(793.7f, 1122.52f));
		}
		else
		{
			for (index = 0; index <= worksheet.Cells.MaxColumn; index++)
			{
				totalWidth += worksheet.Cells.GetColumnWidthPixel(index);
			}
			int totalHeight = 0;
			double totalMillimeters = 0.0;
			for (index = 0; index <= worksheet.Cells.MaxRow; index++)
			{
				totalHeight += worksheet.Cells.GetRowHeightPixel(index);
				totalMillimeters += worksheet.Cells.GetRowHeightInch(index);
			}
			totalMillimeters *= 25.4;
			// Pixel height of the used rows over their height in millimeters: 96 px over 1 inch
			// (25.4 mm) gives about 3.78.
			SetMillimeterScale((double)totalHeight / totalMillimeters);
			SetPageSize(new SizeF(totalWidth, totalHeight));
		}
	}
}
