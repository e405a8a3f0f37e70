/*
 * Holds text-style and layout settings for one entry as plain properties, with defaults set in the
 * constructor. Label is the only validated property. Depth and Level are read-only from outside
 * and change only through SetLevel and SetDepth. Copying and comparing settings with another
 * formatter is handed to StyleComparisonHelper.
 */
using SelneNo;

[Label]
internal sealed class ExportOptions2 : IPathLevels, EntryFormatter
{
	private string label;

	private double fontSize;

	private int depth;

	private bool antiAlias;

	private double angle;

	private int margin;

	private int padding;

	private LineStyleKind orientation;

	private Color foregroundColor;

	private Color backgroundColor;

	private bool isBold;

	private bool isItalic;

	private bool isUnderlined;

	private bool isVisible;

	private bool isLocked;

	private AlignmentKind brush;

	private double weight;

	private CaseMode stroke;

	private bool isAutoSize;

	private bool isWrapped;

	private bool isClipped;

	private int level;

	private double scaleX;

	private double scaleY;

	private bool isReversed;

	/// <summary>
	/// Fields not set here (visibility, lock, brush, weight, stroke, depth, level) keep their
	/// type's default values.
	/// </summary>
	public ExportOptions2()
	{
		FontSize = 12.0;
		AntiAlias = true;
		Angle = 0.0;
		Margin = 0;
		Padding = 0;
		Orientation = LineStyleKind.Horizontal;
		ForegroundColor = Color.Black;
		BackgroundColor = Color.Transparent;
		IsBold = false;
		IsItalic = false;
		IsUnderlined = false;
		IsAutoSize = true;
		IsWrapped = false;
		IsClipped = false;
		IsReversed = false;
		ScaleX = 1.0;
		ScaleY = 1.0;
		// Assigned through the setter, so the same validation runs; a blank table string would
		// make construction throw.
		Label = StringTable.GetString(1522752372);
	}

	public double FontSize
	{
		get { return fontSize; }
		set { fontSize = value; }
	}

	public int Depth
	{
		// No public setter; the value changes only through AssignDepth.
		get { return depth; }
	}

	private void AssignDepth(int value)
	{
		depth = value;
	}

	public string Label
	{
		get { return label; }
		set
		{
			// Only spaces count as blank: a value of three spaces throws, while a tab-only value
			// passes this check.
			if (string.IsNullOrEmpty(value) || value.Trim(' ').Length == 0)
			{
				throw new PsdFormatException2(StringTable.GetString(1522752364));
			}
			// Trim strips any run of spaces and of the first ByteOrderMark character from both
			// ends, so "  Title " is stored as "Title".
			label = value.Trim(ZeroWidthText.ByteOrderMark[0], ' ');
		}
	}

	public bool AntiAlias
	{
		get { return antiAlias; }
		set { antiAlias = value; }
	}

	public double Angle
	{
		get { return angle; }
		set { angle = value; }
	}

	public int Margin
	{
		get { return margin; }
		set { margin = value; }
	}

	public int Padding
	{
		get { return padding; }
		set { padding = value; }
	}

	public LineStyleKind Orientation
	{
		get { return orientation; }
		set { orientation = value; }
	}

	public Color ForegroundColor
	{
		get { return foregroundColor; }
		set { foregroundColor = value; }
	}

	public Color BackgroundColor
	{
		get { return backgroundColor; }
		set { backgroundColor = value; }
	}

	public bool IsBold
	{
		get { return isBold; }
		set { isBold = value; }
	}

	public bool IsItalic
	{
		get { return isItalic; }
		set { isItalic = value; }
	}

	public bool IsUnderlined
	{
		get { return isUnderlined; }
		set { isUnderlined = value; }
	}

	public bool IsVisible
	{
		get { return isVisible; }
		set { isVisible = value; }
	}

	public bool IsLocked
	{
		get { return isLocked; }
		set { isLocked = value; }
	}

	public AlignmentKind Brush
	{
		get { return brush; }
		set { brush = value; }
	}

	public double Weight
	{
		get { return weight; }
		set { weight = value; }
	}

	public CaseMode Stroke
	{
		get { return stroke; }
		set { stroke = value; }
	}

	public bool IsAutoSize
	{
		get { return isAutoSize; }
		set { isAutoSize = value; }
	}

	public bool IsWrapped
	{
		get { return isWrapped; }
		set { isWrapped = value; }
	}

	public bool IsClipped
	{
		get { return isClipped; }
		set { isClipped = value; }
	}

	public int Level
	{
		// No public setter; the value changes only through AssignLevel.
		get { return level; }
	}

	private void AssignLevel(int value)
	{
		level = value;
	}

	public double ScaleX
	{
		get { return scaleX; }
		set { scaleX = value; }
	}

	public double ScaleY
	{
		get { return scaleY; }
		set { scaleY = value; }
	}

	public bool IsReversed
	{
		get { return isReversed; }
		set { isReversed = value; }
	}

	public void CopySettingsFrom(EntryFormatter other)
	{
		// The cast throws InvalidCastException when other does not also implement IPathLevels.
		StyleComparisonHelper.CopyFormat(this, (IPathLevels)other);
	}

	public bool EqualsSettings(EntryFormatter other)
	{
		return StyleComparisonHelper.AreFormatsEqual(this, other);
	}

	public void SetLevel(int value)
	{
		AssignDepth(value);
	}

	public void SetDepth(int value)
	{
		AssignLevel(value);
	}
}
