/// <summary>
/// Builds arrays of scaled advance widths for byte codes d through e of a font. Each code is
/// decoded through Windows1252Codec, checked by the subclass's IsValidCode, looked up in the font's
/// glyph metrics and scaled by units per em. A code that cannot be decoded or is not valid gives a
/// width of 0. Subclasses decide how ranges are set, rendered and applied.
/// </summary>
internal abstract class CharWidthCalculator
{
	private readonly Font2 font;

	protected CharWidthCalculator(Font2 d)
	{
		font = d;
	}

	protected int[] ComputeWidths(int d, int e)
	{
		int[] array = new int[e - d + 1];
		for (int i = d; i <= e; i++)
		{
			int num = GetGlyphWidth(i);
			int width = ScaleWidth(num);
			array[i - d] = width;
		}
		return array;
	}

	private int GetGlyphWidth(int d)
	{
		if (!Windows1252Codec.CanDecode((byte)d))
		{
			return 0;
		}
		int num = Windows1252Codec.DecodeByte((byte)d);
		if (!IsValidCode(num))
		{
			return 0;
		}
		return font.GetMetrics().GetGlyph(num).GetAdvanceWidth();
	}

	private int ScaleWidth(int d)
	{
		return WidthScaler.Scale(d, font.GetUnitsPerEm());
	}

	public Font2 GetSource()
	{
		return font;
	}

	internal abstract bool CanRender();

	internal abstract void SetRange(int p0, int p1);

	internal abstract void SetRangeValues(int p0, int[] p1);

	internal abstract WidthTable GetMetrics();

	protected abstract bool IsValidCode(int p0);

	internal abstract void Apply(AttributeWriter2 p0);
}
