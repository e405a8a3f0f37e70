/// <summary>
/// Stores shadow settings: distance, angle, two offsets, blur radius, two scales, alignment, color
/// and visibility. Preset reads the current values and returns the first fixed preset whose values
/// match exactly, or ShadowMixed if none does. ApplyPreset and SetPreset write a preset's values
/// back. Equals, GetHashCode and Clone cover every field, and Clone gives the copy its own color.
/// </summary>
internal sealed class ShadowFormat : ChildShapeData
{
	private double distance;

	private double angle;

	/// <summary>
	/// The default color is a string literal expression taken from the table. The constructor then
	/// gives it an alpha brush.
	/// </summary>
	private ColorConverter4 color = new StringLiteralExpression(StringTable2.Lookup(-2076900858));

	private Angle offsetX = new Angle(0.0);

	/// <summary>
	/// Alignment starts at GridPosition 7, the value Preset expects for Shadow28.
	/// </summary>
	private GridPosition alignment = (GridPosition)7;

	private Angle offsetY = new Angle(0.0);

	private Angle blurRadius = new Angle(0.0);

	/// <summary>
	/// Both scales start at 1, so a new instance is not IsZero, even with no distance or offsets.
	/// </summary>
	private double scaleX = 1.0;

	private double scaleY = 1.0;

	private bool visible = true;

	/// <summary>
	/// Attaches an alpha brush at 0.4 to the default color. The presets that later lower the alpha
	/// depend on that brush being present.
	/// </summary>
	internal ShadowFormat()
	{
		color.SetAlphaBrush(new InvertibleAlphaBrush());
		color.GetAlphaBrush().SetAlpha(0.4);
	}

	/// <summary>
	/// Field checks run only after base.Equals accepts d, and the cast then assumes d is a
	/// ShadowFormat.
	/// </summary>
	public override bool Equals(object d)
	{
		if (!base.Equals(d))
		{
			return false;
		}
		ShadowFormat other = (ShadowFormat)d;
		// Doubles compare through MathUtil.AreEqual. Color, both offsets and blur compare with
		// object.Equals, so a null color equals only another null color.
		if (other.GetVisible() == GetVisible() && other.GetAlignment() == GetAlignment() && MathUtil.AreEqual(other.GetDistance(), GetDistance()) && MathUtil.AreEqual(other.GetAngle(), GetAngle()) && MathUtil.AreEqual(other.GetScaleX(), GetScaleX()) && MathUtil.AreEqual(other.GetScaleY(), GetScaleY()) && object.Equals(other.GetColor(), GetColor()) && object.Equals(other.GetOffsetX(), GetOffsetX()) && object.Equals(other.GetOffsetY(), GetOffsetY()))
		{
			return object.Equals(other.GetBlurRadius(), GetBlurRadius());
		}
		return false;
	}

	/// <summary>
	/// XORs the base hash with a hash of every field. The Angle fields contribute through Value(),
	/// and a null color is skipped rather than dereferenced.
	/// </summary>
	public override int GetHashCode()
	{
		int num = base.GetHashCode();
		if (GetColor() != null)
		{
			num ^= GetColor().GetHashCode();
		}
		num ^= GetDistance().GetHashCode();
		num ^= GetOffsetX().Value().GetHashCode();
		num ^= GetAngle().GetHashCode();
		num ^= GetAlignment().GetHashCode();
		num ^= GetOffsetY().Value().GetHashCode();
		num ^= GetBlurRadius().Value().GetHashCode();
		num ^= GetScaleX().GetHashCode();
		num ^= GetScaleY().GetHashCode();
		return num ^ GetVisible().GetHashCode();
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override bool IsEnabled()
	{
		return true;
	}

	/// <summary>
	/// MemberwiseClone copies all fields as they stand, and only color is cloned separately. The
	/// copy therefore never shares this instance's color object, and alpha changes made through one
	/// do not touch the other's color.
	/// </summary>
	internal override ChildShapeData Clone()
	{
		ShadowFormat copy = (ShadowFormat)MemberwiseClone();
		if (color != null)
		{
			copy.color = color.Clone();
		}
		return copy;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override NodeKind7 GetKind()
	{
		return (NodeKind7)6;
	}

	/// <summary>
	/// Returns true only when distance, angle and the raw values of offsetX, offsetY and blurRadius
	/// are all zero, and both scales are zero as well. With the default scaleX of 1, it returns
	/// false.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal override bool IsZero()
	{
		return MathUtil.AreAllZero(new double[] { distance, offsetX.RawValue(), angle, offsetY.RawValue(), blurRadius.RawValue(), scaleX, scaleY });
	}

	/// <summary>
	/// Returns true only when both scales pass MathUtil.IsOne. Scales of 1 and 1 give true, while
	/// equal scales of 0.5 and 0.5 give false.
	/// </summary>
	internal bool HasUniformScale()
	{
		if (MathUtil.IsOne(scaleX))
		{
			return MathUtil.IsOne(scaleY);
		}
		return false;
	}

	[System.Runtime.CompilerServices.SpecialName]
	[ZenbeMex.XAttr.DisplayName]
	internal override ColorConverter4 GetColor()
	{
		return color;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override void SetColor(ColorConverter4 value)
	{
		color = value;
	}

	internal GridPosition GetAlignment()
	{
		return alignment;
	}

	internal void SetAlignment(GridPosition value)
	{
		alignment = value;
	}

	internal double GetDistance()
	{
		return distance;
	}

	internal void SetDistance(double value)
	{
		distance = value;
	}

	internal Angle GetOffsetX()
	{
		return offsetX;
	}

	internal void SetOffsetX(Angle value)
	{
		offsetX = value;
	}

	internal double GetAngle()
	{
		return angle;
	}

	internal void SetAngle(double value)
	{
		angle = value;
	}

	internal Angle GetOffsetY()
	{
		return offsetY;
	}

	internal void SetOffsetY(Angle value)
	{
		offsetY = value;
	}

	internal Angle GetBlurRadius()
	{
		return blurRadius;
	}

	internal void SetBlurRadius(Angle value)
	{
		blurRadius = value;
	}

	internal double GetScaleX()
	{
		return scaleX;
	}

	internal void SetScaleX(double value)
	{
		scaleX = value;
	}

	internal double GetScaleY()
	{
		return scaleY;
	}

	internal void SetScaleY(double value)
	{
		scaleY = value;
	}

	internal bool GetVisible()
	{
		return visible;
	}

	internal void SetVisible(bool value)
	{
		visible = value;
	}

	/// <summary>
	/// Checks use exact double Equals, not MathUtil.AreEqual, and the first matching entry wins.
	/// Only distance, angle, offsetX, the two scales and alignment are compared. OffsetY, blur,
	/// color and visibility never affect the result.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal override ZenbeMex.Drawing.ShadowType Preset()
	{
		if (GetDistance().Equals(50800.0) && GetAngle().Equals(38100.0) && GetOffsetX().Value().Equals(2700000.0) && GetScaleY().Equals(1.0) && GetScaleX().Equals(1.0) && GetAlignment() == (GridPosition)0)
		{
			return ZenbeMex.Drawing.ShadowType.Shadow21;
		}
		if (GetDistance().Equals(50800.0) && GetAngle().Equals(38100.0) && GetOffsetX().Value().Equals(5400000.0) && GetScaleY().Equals(1.0) && GetScaleX().Equals(1.0) && GetAlignment() == (GridPosition)1)
		{
			return ZenbeMex.Drawing.ShadowType.Shadow22;
		}
		if (GetDistance().Equals(50800.0) && GetAngle().Equals(38100.0) && GetOffsetX().Value().Equals(8100000.0) && GetScaleY().Equals(1.0) && GetScaleX().Equals(1.0) && GetAlignment() == (GridPosition)2)
		{
			return ZenbeMex.Drawing.ShadowType.Shadow23;
		}
		if (GetDistance().Equals(50800.0) && GetAngle().Equals(38100.0) && GetOffsetX().Value().Equals(0.0) && GetScaleY().Equals(1.0) && GetScaleX().Equals(1.0) && GetAlignment() == (GridPosition)3)
		{
			return ZenbeMex.Drawing.ShadowType.Shadow24;
		}
		if (GetDistance().Equals(63500.0) && GetAngle().Equals(0.0) && GetOffsetX().Value().Equals(0.0) && GetScaleY().Equals(1.02) && GetScaleX().Equals(1.02) && GetAlignment() == (GridPosition)4)
		{
			return ZenbeMex.Drawing.ShadowType.Shadow25;
		}
		if (GetDistance().Equals(50800.0) && GetAngle().Equals(38100.0) && GetOffsetX().Value().Equals(1.08E+07) && GetScaleY().Equals(1.0) && GetScaleX().Equals(1.0) && GetAlignment() == (GridPosition)5)
		{
			return ZenbeMex.Drawing.ShadowType.Shadow26;
		}
		if (GetDistance().Equals(50800.0) && GetAngle().Equals(38100.0) && GetOffsetX().Value().Equals(1.89E+07) && GetScaleY().Equals(1.0) && GetScaleX().Equals(1.0) && GetAlignment() == (GridPosition)6)
		{
			return ZenbeMex.Drawing.ShadowType.Shadow27;
		}
		if (GetDistance().Equals(50800.0) && GetAngle().Equals(38100.0) && GetOffsetX().Value().Equals(1.62E+07) && GetScaleY().Equals(1.0) && GetScaleX().Equals(1.0) && GetAlignment() == (GridPosition)7)
		{
			return ZenbeMex.Drawing.ShadowType.Shadow28;
		}
		if (GetDistance().Equals(50800.0) && GetAngle().Equals(38100.0) && GetOffsetX().Value().Equals(1.35E+07) && GetScaleY().Equals(1.0) && GetScaleX().Equals(1.0) && GetAlignment() == (GridPosition)8)
		{
			return ZenbeMex.Drawing.ShadowType.Shadow29;
		}
		// Shadow29 and Shadow39 share offsetX 1.35E+07 and alignment 8. They are told apart only
		// by distance (50800 against 76200) and scaleY (1 against 0.23), because offsetY is not
		// compared.
		if (GetDistance().Equals(76200.0) && GetAngle().Equals(0.0) && GetOffsetX().Value().Equals(1.35E+07) && GetScaleY().Equals(0.23) && GetScaleX().Equals(1.0) && GetAlignment() == (GridPosition)8)
		{
			return ZenbeMex.Drawing.ShadowType.Shadow39;
		}
		if (GetDistance().Equals(76200.0) && GetAngle().Equals(0.0) && GetOffsetX().Value().Equals(1.89E+07) && GetScaleY().Equals(0.23) && GetScaleX().Equals(1.0) && GetAlignment() == (GridPosition)6)
		{
			return ZenbeMex.Drawing.ShadowType.Shadow40;
		}
		if (GetDistance().Equals(152400.0) && GetAngle().Equals(317500.0) && GetOffsetX().Value().Equals(5400000.0) && GetScaleY().Equals(-0.19) && GetScaleX().Equals(0.9) && GetAlignment() == (GridPosition)7)
		{
			return ZenbeMex.Drawing.ShadowType.Shadow41;
		}
		if (GetDistance().Equals(76200.0) && GetAngle().Equals(12700.0) && GetOffsetX().Value().Equals(8100000.0) && GetScaleY().Equals(-0.23) && GetScaleX().Equals(1.0) && GetAlignment() == (GridPosition)8)
		{
			return ZenbeMex.Drawing.ShadowType.Shadow42;
		}
		if (GetDistance().Equals(76200.0) && GetAngle().Equals(12700.0) && GetOffsetX().Value().Equals(2700000.0) && GetScaleY().Equals(-0.23) && GetScaleX().Equals(1.0) && GetAlignment() == (GridPosition)6)
		{
			return ZenbeMex.Drawing.ShadowType.Shadow43;
		}
		return ZenbeMex.Drawing.ShadowType.ShadowMixed;
	}

	/// <summary>
	/// Discards ApplyPreset's result, so a value with no case leaves the shadow unchanged.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal override void SetPreset(ZenbeMex.Drawing.ShadowType value)
	{
		ApplyPreset(value);
	}

	/// <summary>
	/// Returns false and changes nothing for values without a case. Otherwise it writes only the
	/// fields named in that case and returns true; every other field keeps its current value. For
	/// example, applying Shadow24 leaves offsetX as it was, so Preset reports Shadow24 only if
	/// offsetX was already 0. Likewise, Shadow25 leaves angle untouched, while Preset requires
	/// angle 0 for it.
	/// </summary>
	internal override bool ApplyPreset(ZenbeMex.Drawing.ShadowType value)
	{
		switch (value)
		{
		default:
			return false;
		case ZenbeMex.Drawing.ShadowType.Shadow21:
			SetDistance(50800.0);
			SetAngle(38100.0);
			SetOffsetX(new Angle(2700000.0));
			SetAlignment((GridPosition)0);
			break;
		case ZenbeMex.Drawing.ShadowType.Shadow22:
			SetDistance(50800.0);
			SetAngle(38100.0);
			SetOffsetX(new Angle(5400000.0));
			SetAlignment((GridPosition)1);
			break;
		case ZenbeMex.Drawing.ShadowType.Shadow23:
			SetDistance(50800.0);
			SetAngle(38100.0);
			SetOffsetX(new Angle(8100000.0));
			SetAlignment((GridPosition)2);
			break;
		case ZenbeMex.Drawing.ShadowType.Shadow24:
			SetDistance(50800.0);
			SetAngle(38100.0);
			SetAlignment((GridPosition)3);
			break;
		case ZenbeMex.Drawing.ShadowType.Shadow25:
			SetDistance(63500.0);
			SetScaleX(1.02);
			SetScaleY(1.02);
			SetAlignment((GridPosition)4);
			break;
		case ZenbeMex.Drawing.ShadowType.Shadow26:
			SetDistance(50800.0);
			SetAngle(38100.0);
			SetOffsetX(new Angle(1.08E+07));
			SetAlignment((GridPosition)5);
			break;
		case ZenbeMex.Drawing.ShadowType.Shadow27:
			SetDistance(50800.0);
			SetAngle(38100.0);
			SetOffsetX(new Angle(1.89E+07));
			SetAlignment((GridPosition)6);
			break;
		case ZenbeMex.Drawing.ShadowType.Shadow28:
			SetDistance(50800.0);
			SetAngle(38100.0);
			SetOffsetX(new Angle(1.62E+07));
			// No alignment is written here. Preset's Shadow28 check expects GridPosition 7, which
			// is the field's initial value.
			break;
		case ZenbeMex.Drawing.ShadowType.Shadow29:
			SetDistance(50800.0);
			SetAngle(38100.0);
			SetOffsetX(new Angle(1.35E+07));
			SetAlignment((GridPosition)8);
			break;
		case ZenbeMex.Drawing.ShadowType.Shadow39:
			SetDistance(76200.0);
			SetOffsetX(new Angle(1.35E+07));
			SetScaleY(0.23);
			SetOffsetY(new Angle(1200000.0));
			SetAlignment((GridPosition)8);
			// Lowers the alpha of the existing color's brush, for example from the default 0.4 to
			// 0.2. A null color, or a color without an alpha brush, fails here after the earlier
			// fields of this case have already been written.
			GetColor().GetAlphaBrush().SetAlpha(0.2);
			break;
		case ZenbeMex.Drawing.ShadowType.Shadow40:
			SetDistance(76200.0);
			SetOffsetX(new Angle(1.89E+07));
			SetScaleY(0.23);
			SetOffsetY(new Angle(-1200000.0));
			SetAlignment((GridPosition)6);
			GetColor().GetAlphaBrush().SetAlpha(0.2);
			break;
		case ZenbeMex.Drawing.ShadowType.Shadow41:
			SetDistance(152400.0);
			SetAngle(317500.0);
			SetOffsetX(new Angle(5400000.0));
			SetScaleY(-0.19);
			SetScaleX(0.9);
			GetColor().GetAlphaBrush().SetAlpha(0.15);
			break;
		case ZenbeMex.Drawing.ShadowType.Shadow42:
			SetDistance(76200.0);
			SetAngle(12700.0);
			SetOffsetX(new Angle(8100000.0));
			SetScaleY(-0.23);
			SetOffsetY(new Angle(800400.0));
			SetAlignment((GridPosition)8);
			GetColor().GetAlphaBrush().SetAlpha(0.2);
			break;
		case ZenbeMex.Drawing.ShadowType.Shadow43:
			SetDistance(76200.0);
			SetAngle(12700.0);
			SetOffsetX(new Angle(2700000.0));
			SetScaleY(-0.23);
			SetOffsetY(new Angle(-800400.0));
			SetAlignment((GridPosition)6);
			GetColor().GetAlphaBrush().SetAlpha(0.2);
			break;
		}
		return true;
	}
}
