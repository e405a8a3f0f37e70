/// <summary>
/// Renders a bitmap tile of parallel lines for a given spacing, angle and pen. The constructor
/// first folds the angle into 0 to 90 degrees. It then sizes the tile from the spacing and the
/// dash-pattern length. For oblique angles it snaps the line step to whole pixels and rescales a
/// custom dash pattern. BuildBytes draws the rotated lines on a square canvas as large as the tile
/// diagonal, crops the centred tile, adds corner diagonals and returns BMP bytes.
/// </summary>
internal sealed class HatchPatternTile : CachedBufferBase
{
	private Pen4 pen;

	private int angle;

	private float spacing;

	private int step;

	internal HatchPatternTile(float lineSpacing, float lineAngle, PenSettings penSettings)
	{
		// The pattern length starts at 40. For custom dashes it grows by the dash sum and is then
		// scaled by pen width. For example, dashes {2,2} at width 1.5 give (40+4)*1.5 = 66.
		float patternLength = 40f;
		if (penSettings.GetDashStyle() == LineDashStyle.Custom)
		{
			float[] pattern = penSettings.GetDashPattern();
			foreach (float dash in pattern)
			{
				patternLength += dash;
			}
			patternLength *= penSettings.GetWidth();
		}
		// Square caps are set on the caller's PenSettings object itself before it is turned into
		// the pen.
		penSettings.SetStartCap(LineCap3.Square);
		penSettings.SetEndCap(LineCap3.Square);
		SetSpacing(lineSpacing);
		// The angle is truncated to an int and wrapped into [0,360). For example, -30 gives -30 %
		// 360 = -30, then 330.
		SetAngle((int)lineAngle);
		SetAngle(GetAngle() % 360);
		if (GetAngle() < 0)
		{
			SetAngle(GetAngle() + 360);
		}
		SetPen(CreateFormat(penSettings));
		// Folds the angle into 0..90, so 330 becomes 150 and then 30.
		int reducedAngle = GetAngle() % 180;
		if (reducedAngle > 90)
		{
			reducedAngle = 180 - reducedAngle;
		}
		int height = (int)System.Math.Round((double)lineSpacing);
		int width = (int)System.Math.Round((double)patternLength);
		// For vertical lines the tile is swapped so that it is the line spacing wide.
		if (reducedAngle == 90)
		{
			int swap = height;
			height = width;
			width = swap;
		}
		SetPageSize(new PixelPoint(width, height));
		switch (reducedAngle)
		{
		case 0:
		case 90:
			break;
		default:
		{
			// The step is the vertical distance between oblique lines, at least 1 pixel. At
			// spacing 10 and 30 degrees it is round(10/0.866) = 12. With pattern length 40, height
			// = round(40*0.5) = 20.
			SetStep(System.Math.Max(1, (int)System.Math.Round(lineSpacing / System.Math.Cos(reducedAngle * 3.141592653589793 / 180.0))));
			height = (int)System.Math.Round(patternLength * System.Math.Sin(reducedAngle * 3.141592653589793 / 180.0));
			int stepCount = height / GetStep();
			if (stepCount == 0)
			{
				stepCount++;
			}
			// Rounds the number of steps to the nearest whole, with at least one. In the example,
			// 20/12 = 1 with remainder 8, and 16 > 12 gives 2, so height is 24.
			if (height % GetStep() * 2 > GetStep())
			{
				stepCount++;
			}
			height = stepCount * GetStep();
			// The spacing is re-derived from the integer step, here 12*0.866 ≈ 10.39, so the lines
			// land on whole pixels vertically. The width follows from the line run: 24/0.5 = 48,
			// then round(48*0.866) = 42.
			SetSpacing((float)(GetStep() * System.Math.Cos(reducedAngle * 3.141592653589793 / 180.0)));
			float diagonal = (float)(height / System.Math.Sin(reducedAngle * 3.141592653589793 / 180.0));
			width = (int)System.Math.Round(diagonal * System.Math.Cos(reducedAngle * 3.141592653589793 / 180.0));
			// Clamps each side to DefaultSize and scales the other side in proportion. Integer
			// division truncates.
			if (height > DefaultSize().GetY())
			{
				int maxHeight = DefaultSize().GetY();
				width = width * maxHeight / height;
				height = maxHeight;
			}
			if (width > DefaultSize().GetX())
			{
				int maxWidth = DefaultSize().GetX();
				height = height * maxWidth / width;
				width = maxWidth;
			}
			SetPageSize(new PixelPoint(width, height));
			// The diagonal is taken from the final tile, for example sqrt(42²+24²) ≈ 48.
			diagonal = (float)System.Math.Round(System.Math.Sqrt(System.Math.Pow(PageSize().GetX(), 2.0) + System.Math.Pow(PageSize().GetY(), 2.0)));
			// Custom dashes are rescaled only when the diagonal differs from the pattern length by
			// more than one pixel. Each dash is multiplied by (diagonal / repeatCount) /
			// patternLength, so a whole number of pattern repeats, at least one, fits along the
			// diagonal.
			if (System.Math.Abs(diagonal - patternLength) > 1f && GetPen().GetDashStyle() == LineDashStyle.Custom && GetPen().GetDashPattern().Length != 0)
			{
				int repeatCount = (int)(diagonal / patternLength);
				if (repeatCount == 0)
				{
					repeatCount++;
				}
				diagonal /= (float)repeatCount;
				float[] dashPattern = GetPen().GetDashPattern();
				float[] scaledPattern = new float[dashPattern.Length];
				for (int j = 0; j < dashPattern.Length; j++)
				{
					scaledPattern[j] = dashPattern[j] * diagonal / patternLength;
				}
				GetPen().SetDashPattern(scaledPattern);
			}
			break;
		}
		}
	}

	private Pen4 GetPen()
	{
		return pen;
	}

	private void SetPen(Pen4 value)
	{
		pen = value;
	}

	private int GetAngle()
	{
		return angle;
	}

	private void SetAngle(int value)
	{
		angle = value;
	}

	private float GetSpacing()
	{
		return spacing;
	}

	private void SetSpacing(float value)
	{
		spacing = value;
	}

	private int GetStep()
	{
		return step;
	}

	private void SetStep(int value)
	{
		step = value;
	}

	protected override byte[] BuildBytes()
	{
		float position = 0f;
		// The canvas side equals the tile diagonal, so the tile still fits inside after the lines
		// are rotated about the centre.
		int size = (int)System.Math.Round(System.Math.Sqrt(System.Math.Pow(PageSize().GetX(), 2.0) + System.Math.Pow(PageSize().GetY(), 2.0)));
		using (RasterImage3 image = new RasterImage3(size, size))
		{
			using (RenderBridge graphics = RenderBridge.FromHandle(image))
			{
				graphics.Attach(Color2.fgmq());
				graphics.SetStyle(Image2.HighQuality);
				graphics.SetBounds(Clip.HighQualityBicubic);
				if (GetAngle() > 0)
				{
					float centerX = image.GetWidth() / 2f;
					float centerY = image.GetHeight() / 2f;
					graphics.Pan(centerX, centerY);
					graphics.Hide(GetAngle());
					graphics.Pan(0f - centerX, 0f - centerY);
				}
				position = image.GetHeight() / 2f;
				// Lines are drawn from the centre line downward, then from one spacing above the
				// centre upward. This draws the centre line exactly once and keeps the pattern
				// symmetric about the crop centre.
				do
				{
					graphics.Connect(GetPen(), new Offset2D(0f, position), new Offset2D(image.GetWidth(), position));
					position += GetSpacing();
				}
				while (position < image.GetHeight());
				for (position = image.GetHeight() / 2f - GetSpacing(); position > 0f; position -= GetSpacing())
				{
					graphics.Connect(GetPen(), new Offset2D(0f, position), new Offset2D(image.GetWidth(), position));
				}
			}
			// Crops the tile-sized rectangle from the middle of the rotated canvas.
			float x = image.GetWidth() / 2f - PageSize().GetX() / 2f;
			float y = image.GetHeight() / 2f - PageSize().GetY() / 2f;
			float width = PageSize().GetX();
			float height = PageSize().GetY();
			FloatRect rectangle = new FloatRect(x, y, width, height);
			using (RasterImage3 tile = image.CloneRegionFromBounds(rectangle, image.GetHandle()))
			{
				using (RenderBridge tileGraphics = RenderBridge.FromHandle(tile))
				{
					// Draws corner-to-corner diagonals across the cropped tile. The direction of
					// the diagonals depends on which quadrant the angle lies in. Exact multiples
					// of 90 degrees get no extra lines.
					if ((0 < GetAngle() && GetAngle() < 90) || (180 < GetAngle() && GetAngle() < 270))
					{
						tileGraphics.Connect(GetPen(), new Offset2D(0f, 0f - tile.GetHeight()), new Offset2D(tile.GetWidth() * 2, tile.GetHeight()));
						tileGraphics.Connect(GetPen(), new Offset2D(0f - tile.GetWidth(), 0f), new Offset2D(tile.GetWidth(), tile.GetHeight() * 2));
					}
					else if ((90 < GetAngle() && GetAngle() < 180) || (270 < GetAngle() && GetAngle() < 360))
					{
						tileGraphics.Connect(GetPen(), new Offset2D(tile.GetWidth(), 0f - tile.GetHeight()), new Offset2D(0f - tile.GetWidth(), tile.GetHeight()));
						tileGraphics.Connect(GetPen(), new Offset2D(tile.GetWidth() * 2, 0f), new Offset2D(0f, tile.GetHeight() * 2));
					}
				}
				using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
				{
					// The tile is encoded as BMP into memory, and those bytes are what the cached
					// buffer holds.
					tile.Write6(stream, ImageFormatId.GetBmp());
					return stream.ToArray();
				}
			}
		}
	}
}
