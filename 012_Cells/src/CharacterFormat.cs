/// <summary>
/// Holds text-formatting options for a cell and copies them to or from a CellFormat7. Angle,
/// Shadow, Spacing, Outline and Shading each record a bit in setFlags when assigned, so WriteTo
/// emits only the ones that were set, while FaceName, Caption, IsLinked and ListLevel are written
/// whenever they hold a non-default value. ReadFrom builds an instance from a format and assigns
/// all five flagged options, so writing it back emits every one of them.
/// </summary>
internal sealed class CharacterFormat
{
	private int angle;

	private bool shadow;

	private int spacing;

	private bool outline;

	private TextDirection2 shading;

	internal Alignment8 PrimaryFont;

	internal Alignment8 SecondaryFont;

	/// <summary>
	/// One bit per flagged option: Shadow 1, Spacing 2, Angle 4, Outline 8, Shading 16; IsSet and
	/// MarkSet must agree on this mapping.
	/// </summary>
	private byte setFlags;

	internal string FaceName;

	internal int ListLevel;

	internal bool IsLinked;

	internal string Caption;

	internal CharacterFormat()
	{
		FaceName = null;
		Caption = null;
		angle = 0;
		shadow = false;
		spacing = 0;
		outline = false;
	}

	public int Angle()
	{
		return angle;
	}

	public void Angle(int value)
	{
		angle = value;
		MarkSet((BorderFlags3)262144);
	}

	public bool Shadow()
	{
		return shadow;
	}

	public void Shadow(bool value)
	{
		shadow = value;
		MarkSet((BorderFlags3)524288);
	}

	public int Spacing()
	{
		return spacing;
	}

	public void Spacing(int value)
	{
		spacing = value;
		MarkSet((BorderFlags3)131072);
	}

	public bool Outline()
	{
		return outline;
	}

	public void Outline(bool value)
	{
		outline = value;
		MarkSet((BorderFlags3)1048576);
	}

	public TextDirection2 Shading()
	{
		return shading;
	}

	public void Shading(TextDirection2 value)
	{
		shading = value;
		MarkSet((BorderFlags3)2097152);
	}

	private bool IsSet(BorderFlags3 flag)
	{
		switch (flag)
		{
		case (BorderFlags3)131072:
			return (setFlags & 2) != 0;
		case (BorderFlags3)262144:
			return (setFlags & 4) != 0;
		case (BorderFlags3)524288:
			return (setFlags & 1) != 0;
		case (BorderFlags3)1048576:
			return (setFlags & 8) != 0;
		case (BorderFlags3)2097152:
			return (setFlags & 16) != 0;
		default:
			return false;
		}
	}

	private void MarkSet(BorderFlags3 flag)
	{
		switch (flag)
		{
		case (BorderFlags3)524288:
			setFlags |= 1;
			break;
		case (BorderFlags3)131072:
			setFlags |= 2;
			break;
		case (BorderFlags3)262144:
			setFlags |= 4;
			break;
		case (BorderFlags3)1048576:
			setFlags |= 8;
			break;
		case (BorderFlags3)2097152:
			setFlags |= 16;
			break;
		}
	}

	/// <summary>
	/// Spacing, ListLevel, IsLinked and the two font fields take no part in the comparison; other
	/// must not be null.
	/// </summary>
	internal bool IsSameAs(CharacterFormat other)
	{
		if (FaceName != other.FaceName)
		{
			return false;
		}
		if (Caption != other.Caption)
		{
			return false;
		}
		if (Shadow() == other.Shadow() && Outline() == other.Outline() && Angle() == other.Angle())
		{
			return Shading() == other.Shading();
		}
		return false;
	}

	internal void WriteTo(CellFormat7 format, bool full)
	{
		if (FaceName != null)
		{
			format.bmjm(ColorCodec.ParseHorizontalAlignment(FaceName));
		}
		if (IsLinked)
		{
			format.bmjr(true);
		}
		if (Caption != null)
		{
			ColorCodec.ApplyVerticalAlignment(format, Caption);
		}
		if (IsSet((BorderFlags3)131072))
		{
			if (Spacing() != 0)
			{
				// In full mode any nonzero spacing goes to bmjn; otherwise only 1 to 250 reach
				// bmjo and larger or negative values are dropped.
				if (full)
				{
					format.bmjn(Spacing());
				}
				else if (Spacing() >= 0 && Spacing() <= 250)
				{
					format.bmjo(Spacing());
				}
			}
		}
		if (ListLevel != 0 && full)
		{
			format.bmjp(ListLevel);
		}
		if (IsSet((BorderFlags3)524288))
		{
			format.bmkn(Shadow());
		}
		if (IsSet((BorderFlags3)1048576))
		{
			format.bmkw(Outline());
		}
		if (IsSet((BorderFlags3)262144))
		{
			// Angles above 90 other than 255 are stored as 90 minus the angle, so 135 becomes -45;
			// ReadFrom maps a stored -45 back to 135.
			if (Angle() == 255 || Angle() <= 90)
			{
				format.bmjz(Angle());
			}
			else
			{
				format.bmjz(90 - Angle());
			}
		}
		if (IsSet((BorderFlags3)2097152))
		{
			format.bmjm(Shading());
		}
	}

	internal static CharacterFormat ReadFrom(CellFormat7 format)
	{
		bool flag = format.bmki();
		// When the format itself reports false, the entry it refers to by bmix is checked instead,
		// but only if bmix lies strictly between 0 and that table's afme() count.
		if (!flag)
		{
			if (format.bmix > 0 && format.bmix < format.bmjx().bcxe().afme())
			{
				flag = format.bmjx().bcxe().afmd(format.bmix).bmki();
			}
		}
		if (flag)
		{
			CharacterFormat result = new CharacterFormat();
			if (format.bmjm((BorderFlags3)32768))
			{
				result.FaceName = ColorCodec.HorizontalAlignmentName(format.bmkr());
			}
			if (format.bmlj())
			{
				result.IsLinked = true;
			}
			if (format.bmjm((BorderFlags3)65536))
			{
				result.Caption = ColorCodec.VerticalAlignmentName(format.bmks());
			}
			int num = format.bmkq();
			if (num >= 0)
			{
				result.Angle(num);
			}
			else
			{
				result.Angle(90 - num);
			}
			result.Shadow(format.bmkt());
			result.Spacing(format.bmkm());
			result.ListLevel = format.bmkn();
			result.Outline(format.bmle());
			result.Shading(format.bmlf());
			result.PrimaryFont = format.bmkr();
			result.SecondaryFont = format.bmks();
			return result;
		}
		return null;
	}
}
