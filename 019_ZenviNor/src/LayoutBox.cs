/// <summary>
/// Describes a box by a size, a cross size, insets and an alignment byte; the short constructor
/// makes it horizontal with cross size 0. Orientation picks the extent and insets used: horizontal
/// boxes use Size with the rect's X and width, others CrossSize with its Y and height, so a
/// horizontal box with Size 100 and insets (5, 0, 10, 0) has inner size 85. Alignment keeps the
/// position in its low two bits, compared with the static codes 0 to 3, and stretch in the bit of
/// value 4, so 6 means centered and stretched. The static codes are shared by every box and can be
/// reassigned through the setters.
/// </summary>
internal sealed class LayoutBox
{
	internal bool IsHorizontal;

	internal float Size;

	internal float CrossSize;

	internal FloatRect Insets;

	internal byte Alignment;

	public LayoutBox(float size, FloatRect insets, byte alignment)
	{
		Insets = default(FloatRect);
		Insets = insets;
		CrossSize = 0f;
		IsHorizontal = true;
		Size = size;
		Alignment = alignment;
	}

	public LayoutBox(bool isHorizontal, float size, float crossSize, FloatRect insets, byte alignment)
	{
		Insets = default(FloatRect);
		Insets = insets;
		Size = size;
		CrossSize = crossSize;
		Alignment = alignment;
		IsHorizontal = isHorizontal;
	}

	private static byte alignNone = 0;

	private static byte alignStart = 1;

	private static byte alignCenter = 2;

	private static byte alignEnd = 3;

	public static byte AlignStretch = 4;

	public float GetInnerSize()
	{
		if (IsHorizontal)
		{
			return Size - Insets.GetX() - Insets.GetWidth();
		}
		return CrossSize - Insets.GetY() - Insets.GetHeight();
	}

	public int GetAlignment()
	{
		return Alignment;
	}

	public bool IsAlignNone()
	{
		return (Alignment & 3) == GetAlignNone();
	}

	public bool IsAlignStart()
	{
		return (Alignment & 3) == GetAlignStart();
	}

	public bool IsAlignCenter()
	{
		return (Alignment & 3) == GetAlignCenter();
	}

	public bool IsAlignEnd()
	{
		return (Alignment & 3) == alignEnd;
	}

	public bool IsStretched()
	{
		return (Alignment & 4) == GetAlignStretch();
	}

	public float GetSize()
	{
		if (IsHorizontal)
		{
			return Size;
		}
		return CrossSize;
	}

	public float GetWidth()
	{
		return Size;
	}

	public float GetHeight()
	{
		return CrossSize;
	}

	public FloatRect GetMargin()
	{
		return new FloatRect(Insets.GetX(), Insets.GetY(), Insets.GetWidth(), Insets.GetHeight());
	}

	public float GetLeadingInset()
	{
		if (IsHorizontal)
		{
			return Insets.GetX();
		}
		return Insets.GetY();
	}

	public FloatRect GetInsets()
	{
		return Insets;
	}

	public static byte GetAlignNone()
	{
		return alignNone;
	}

	public static void SetAlignNone(byte value)
	{
		alignNone = value;
	}

	public static byte GetAlignStart()
	{
		return alignStart;
	}

	public static void SetAlignStart(byte value)
	{
		alignStart = value;
	}

	public static byte GetAlignCenter()
	{
		return alignCenter;
	}

	public static void SetAlignCenter(byte value)
	{
		alignCenter = value;
	}

	public static byte GetAlignEnd()
	{
		return alignEnd;
	}

	public static void SetAlignEnd(byte value)
	{
		alignEnd = value;
	}

	public static byte GetAlignStretch()
	{
		return AlignStretch;
	}

	public static void SetAlignStretch(byte value)
	{
		AlignStretch = value;
	}
}
