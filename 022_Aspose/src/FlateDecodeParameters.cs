/// <summary>
/// Keeps the predictor parameters of a Flate filter and applies them to a stream or to written
/// filter entries. Each setter stores a value only when it differs from its default, and then marks
/// that value as set. Both Apply overloads first call UpdatePredictor so the predictor reflects
/// those marks. Apply(Stream) wraps the stream in aiv, passing the parameters unless the predictor
/// is None.
/// </summary>
internal sealed class FlateDecodeParameters : StreamFilter
{
	private bool colorsSet;

	private bool columnsSet;

	private bool bitsSet;

	private bool usesAlpha;

	private bool alphaSet;

	/// <summary>
	/// Starts as PngNone, which is not None, so with no setter called both Apply overloads take the
	/// predictor branch.
	/// </summary>
	private FilterType predictor = FilterType.PngNone;

	private int colors = 1;

	private int columns = 1;

	private int bitsPerComponent = 8;

	internal sealed override System.IO.Stream Apply(System.IO.Stream stream)
	{
		UpdatePredictor();
		if (predictor != FilterType.None)
		{
			return new aiv(stream, predictor, colors, columns, bitsPerComponent);
		}
		return new aiv(stream);
	}

	internal sealed override void Apply(ImageResourceWriter emmMakePicture)
	{
		UpdatePredictor();
		emmMakePicture.airx(StringTable.DecodeString(2109724260), StringTable.DecodeString(2109723908));
		if (predictor != FilterType.None)
		{
			emmMakePicture.airv(StringTable.DecodeString(2109723957));
			emmMakePicture.airy();
			emmMakePicture.airv(StringTable.DecodeString(2109723944), (int)predictor);
			if (colorsSet)
			{
				emmMakePicture.airv(StringTable.DecodeString(2109723993), colors);
			}
			if (columnsSet)
			{
				emmMakePicture.airv(StringTable.DecodeString(2109724075), columns);
			}
			if (bitsSet)
			{
				emmMakePicture.airv(StringTable.DecodeString(2109723979), bitsPerComponent);
			}
			emmMakePicture.airz();
		}
	}

	private void UpdatePredictor()
	{
		// For example, colors 3 with alpha gives PngPaeth, colors 3 without alpha gives
		// PngOptimum, and alpha with fewer than 3 colors gives None.
		if (alphaSet || colorsSet || bitsSet || columnsSet)
		{
			if (usesAlpha)
			{
				if (colors >= 3)
				{
					predictor = FilterType.PngPaeth;
					return;
				}
				predictor = FilterType.None;
			}
			else if (colors >= 3)
			{
				predictor = FilterType.PngOptimum;
			}
			else
			{
				predictor = FilterType.None;
			}
		}
	}

	internal int GetColors()
	{
		return colors;
	}

	internal void SetColors(int value)
	{
		if (value != 1)
		{
			colors = value;
			colorsSet = true;
		}
	}

	internal int GetColumns()
	{
		return columns;
	}

	internal void SetColumns(int value)
	{
		if (value != 1)
		{
			columns = value;
			columnsSet = true;
		}
	}

	internal int GetBitsPerComponent()
	{
		return bitsPerComponent;
	}

	internal void SetBitsPerComponent(int value)
	{
		if (value != 8)
		{
			bitsPerComponent = value;
			bitsSet = true;
		}
	}

	public void SetUsesAlpha(bool value)
	{
		usesAlpha = value;
		alphaSet = true;
	}
}
