/*
 * Holds a shadow effect's preset, blur, distance and fill. The fill starts as a ShadowColorScheme
 * color at alpha 0.5. Equality and hashing cover all four values on top of the base. Clone gives
 * each copy its own fill. Preset types map one-to-one onto preset indexes. Applying a preset sets
 * the index and, for some types, a distance and blur as well.
 */
using ZenbeMex.Drawing;

internal sealed class ShadowEffect2 : ItemBase2
{
	private double blur;
	private ShadowPreset presetIndex;
	private ColorSource fillFormat = new FillFormat();
	private AngleValue distance = new AngleValue();

	internal ShadowEffect2()
	{
		// The color is set first and then its alpha is lowered to 0.5 through GetColor, so the
		// default fill is half transparent.
		fillFormat.SetColor(new ShadowColorScheme());
		fillFormat.GetColor().SetAlpha(0.5);
	}

	public override bool Equals(object obj)
	{
		if (!base.Equals(obj))
			return false;

		ShadowEffect2 other = (ShadowEffect2)obj;
		// Blur is compared with MathUtil.AreClose, so tiny floating differences still count as
		// equal. Fill and distance use object.Equals, which accepts nulls.
		return other.PresetIndex() == PresetIndex()
			&& MathUtil.AreClose(other.Blur(), Blur())
			&& object.Equals(other.FillFormat(), FillFormat())
			&& object.Equals(other.Distance(), Distance());
	}

	public override int GetHashCode()
	{
		int hash = base.GetHashCode();
		// A null fill is skipped, which matches Equals treating two null fills as equal.
		if (FillFormat() != null)
			hash ^= FillFormat().GetHashCode();
		hash ^= Distance().GetRawValue().GetHashCode();
		hash ^= Blur().GetHashCode();
		hash ^= PresetIndex().GetHashCode();
		return hash;
	}

	internal override bool IsEnabled()
	{
		return true;
	}

	internal override ItemBase2 Clone()
	{
		// Only the fill is cloned explicitly; every other field is copied by MemberwiseClone.
		ShadowEffect2 clone = (ShadowEffect2)MemberwiseClone();
		if (fillFormat != null)
			clone.fillFormat = fillFormat.Clone();
		return clone;
	}

	internal override EffectKindEnum EffectKind()
	{
		return EffectKindEnum.Shadow;
	}

	internal override ColorSource FillFormat()
	{
		return fillFormat;
	}

	/// <summary>
	/// Null is accepted; Equals, GetHashCode and Clone all handle a null fill.
	/// </summary>
	internal override void FillFormat(ColorSource value)
	{
		fillFormat = value;
	}

	internal AngleValue Distance()
	{
		return distance;
	}

	internal void Distance(AngleValue value)
	{
		distance = value;
	}

	internal double Blur()
	{
		return blur;
	}

	internal void Blur(double value)
	{
		blur = value;
	}

	internal ShadowPreset PresetIndex()
	{
		return presetIndex;
	}

	internal void PresetIndex(ShadowPreset value)
	{
		presetIndex = value;
	}

	internal override ShadowType PresetType()
	{
		// Any index outside the twenty listed maps to ShadowMixed.
		switch (presetIndex)
		{
			case ShadowPreset.Shadow1:
				return ShadowType.Shadow1;
			case ShadowPreset.Shadow10:
				return ShadowType.Shadow10;
			case ShadowPreset.Shadow11:
				return ShadowType.Shadow11;
			case ShadowPreset.Shadow12:
				return ShadowType.Shadow12;
			case ShadowPreset.Shadow13:
				return ShadowType.Shadow13;
			case ShadowPreset.Shadow14:
				return ShadowType.Shadow14;
			case ShadowPreset.Shadow15:
				return ShadowType.Shadow15;
			case ShadowPreset.Shadow16:
				return ShadowType.Shadow16;
			case ShadowPreset.Shadow17:
				return ShadowType.Shadow17;
			case ShadowPreset.Shadow18:
				return ShadowType.Shadow18;
			case ShadowPreset.Shadow19:
				return ShadowType.Shadow19;
			case ShadowPreset.Shadow2:
				return ShadowType.Shadow2;
			case ShadowPreset.Shadow20:
				return ShadowType.Shadow20;
			case ShadowPreset.Shadow3:
				return ShadowType.Shadow3;
			case ShadowPreset.Shadow4:
				return ShadowType.Shadow4;
			case ShadowPreset.Shadow5:
				return ShadowType.Shadow5;
			case ShadowPreset.Shadow6:
				return ShadowType.Shadow6;
			case ShadowPreset.Shadow7:
				return ShadowType.Shadow7;
			case ShadowPreset.Shadow8:
				return ShadowType.Shadow8;
			case ShadowPreset.Shadow9:
				return ShadowType.Shadow9;
			default:
				return ShadowType.ShadowMixed;
		}
	}

	internal override void PresetType(ShadowType value)
	{
		// The success flag is ignored, so an unknown type leaves the effect unchanged.
		TryApplyPreset(value);
	}

	internal override bool TryApplyPreset(ShadowType type)
	{
		// Only types 1, 2, 5, 6, 9, 10, 13, 14, 17 and 18 set a distance and blur. The other
		// presets change just the index and keep the current distance and blur.
		switch (type)
		{
			case ShadowType.Shadow1:
				PresetIndex(ShadowPreset.Shadow1);
				Distance(new AngleValue(1.35e+07));
				Blur(107763d);
				break;
			case ShadowType.Shadow2:
				PresetIndex(ShadowPreset.Shadow2);
				Distance(new AngleValue(1.89e+07));
				Blur(107763d);
				break;
			case ShadowType.Shadow3:
				PresetIndex(ShadowPreset.Shadow3);
				break;
			case ShadowType.Shadow4:
				PresetIndex(ShadowPreset.Shadow4);
				break;
			case ShadowType.Shadow5:
				PresetIndex(ShadowPreset.Shadow5);
				Distance(new AngleValue(8.1e+06));
				Blur(107763d);
				break;
			case ShadowType.Shadow6:
				PresetIndex(ShadowPreset.Shadow6);
				Distance(new AngleValue(2.7e+06));
				Blur(107763d);
				break;
			case ShadowType.Shadow7:
				PresetIndex(ShadowPreset.Shadow7);
				break;
			case ShadowType.Shadow8:
				PresetIndex(ShadowPreset.Shadow8);
				break;
			case ShadowType.Shadow9:
				PresetIndex(ShadowPreset.Shadow9);
				Distance(new AngleValue(1.35e+07));
				Blur(107763d);
				break;
			case ShadowType.Shadow10:
				PresetIndex(ShadowPreset.Shadow10);
				Distance(new AngleValue(1.35e+07));
				Blur(107763d);
				break;
			case ShadowType.Shadow11:
				PresetIndex(ShadowPreset.Shadow11);
				break;
			case ShadowType.Shadow12:
				PresetIndex(ShadowPreset.Shadow12);
				break;
			case ShadowType.Shadow13:
				PresetIndex(ShadowPreset.Shadow13);
				Distance(new AngleValue(1.35e+07));
				// Presets 13, 14 and 17 use smaller blurs than the 107763 shared by presets 1, 2,
				// 5, 6, 9 and 10.
				Blur(53882d);
				break;
			case ShadowType.Shadow14:
				PresetIndex(ShadowPreset.Shadow14);
				Distance(new AngleValue(2.7e+06));
				Blur(35921d);
				break;
			case ShadowType.Shadow15:
				PresetIndex(ShadowPreset.Shadow15);
				break;
			case ShadowType.Shadow16:
				PresetIndex(ShadowPreset.Shadow16);
				break;
			case ShadowType.Shadow17:
				PresetIndex(ShadowPreset.Shadow17);
				Distance(new AngleValue(2.7e+06));
				Blur(17961d);
				break;
			case ShadowType.Shadow18:
				PresetIndex(ShadowPreset.Shadow18);
				Distance(new AngleValue(1.35e+07));
				Blur(17961d);
				break;
			case ShadowType.Shadow19:
				PresetIndex(ShadowPreset.Shadow19);
				break;
			case ShadowType.Shadow20:
				PresetIndex(ShadowPreset.Shadow20);
				break;
			// Unknown types return false before anything is changed.
			default:
				return false;
		}
		return true;
	}
}
