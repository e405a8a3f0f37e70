/*
 * Works out a width and height from a natural size, an optional reference size, and a property bag
 * holding preferred, minimum and maximum values for each axis. The constructor resolves those six
 * values once, turning percentages into lengths against the reference size. ResolveSize starts
 * from the natural size and applies any preferred values while keeping the aspect ratio. It then
 * picks a branch by exactly which min and max bounds the result breaks. GetResolvedWidth and
 * GetResolvedHeight instead clamp each axis on its own.
 */
using System;

internal sealed class ScaleCalculator
{
	private readonly Dimensions3 naturalSize;
	private readonly Dimensions3 referenceSize;
	private readonly PropertyBag5 properties;
	private readonly bool proportional;
	private readonly double preferredWidth;
	private readonly double minWidth;
	private readonly double maxWidth;
	private readonly double preferredHeight;
	private readonly double minHeight;
	private readonly double maxHeight;

	internal ScaleCalculator(Dimensions3 naturalSize, Dimensions3 referenceSize, PropertyBag5 properties, bool proportional)
	{
		// A null natural size becomes Dimensions3(-1, -1), so later reads of it never hit null.
		this.naturalSize = naturalSize == null ? new Dimensions3(-1d, -1d) : naturalSize;
		this.referenceSize = referenceSize;
		this.properties = properties;
		this.proportional = proportional;
		// A missing or auto property leaves the preferred and minimum values at double.MinValue
		// and the maximum values at double.MaxValue, so an auto bound never counts as broken in
		// IsViolated.
		preferredWidth = GetWidthValue(properties[StringTable2.Lookup(-2076904362)], double.MinValue);
		minWidth = GetWidthValue(properties[StringTable2.Lookup(-2076429459)], double.MinValue);
		maxWidth = GetWidthValue(properties[StringTable2.Lookup(-2076429480)], double.MaxValue);
		preferredHeight = GetHeightValue(properties[StringTable2.Lookup(-2076904322)], double.MinValue);
		minHeight = GetHeightValue(properties[StringTable2.Lookup(-2076429442)], double.MinValue);
		maxHeight = GetHeightValue(properties[StringTable2.Lookup(-2076429527)], double.MaxValue);
	}

	internal ScaleCalculator(Dimensions3 naturalSize, Dimensions3 referenceSize, PropertyBag5 properties) :
		this(naturalSize, referenceSize, properties, true)
	{
	}

	internal Dimensions3 ResolveSize(ColorRef2 mode)
	{
		double width = naturalSize.cpwf();
		double height = naturalSize.cpwg();
		// A non-positive ratio ends with null before any bound is checked; e.g. cpwf() 200 and
		// cpwg() 100 give ratio 2.
		double ratio = width / height;
		if (ratio <= 0)
			return null;

		// With both preferred values set, the ratio follows them. With only one set, the other
		// axis keeps the natural ratio when proportional, or its natural value otherwise; e.g.
		// ratio 2 and a preferred width of 300 give height 150.
		if (HasValue(StringTable2.Lookup(-2076904362)) && HasValue(StringTable2.Lookup(-2076904322)))
		{
			width = preferredWidth;
			height = preferredHeight;
			ratio = width / height;
		}
		else if (HasValue(StringTable2.Lookup(-2076904362)))
		{
			width = preferredWidth;
			height = proportional ? preferredWidth / ratio : naturalSize.cpwg();
		}
		else if (HasValue(StringTable2.Lookup(-2076904322)))
		{
			height = preferredHeight;
			width = proportional ? preferredHeight * ratio : naturalSize.cpwf();
		}

		if (ratio <= 0)
			return null;

		// A percentage maximum width against a reference width of zero or less resolves to zero or
		// less, which every positive width would exceed, so the size is returned unconstrained.
		if (IsPercentMaxWidthWithoutReference())
		{
			return new Dimensions3(width, height);
		}
		else if (Matches(width, height, StringTable2.Lookup(-2076429480)))
		{
			// Matches needs exactly the named bounds broken and no others; e.g. 300 by 150 with
			// only a maximum width of 250 gives 250 by max(125, minHeight).
			return new Dimensions3(maxWidth, Math.Max(maxWidth / ratio, minHeight));
		}
		else if (mode != ColorRef2.Letterbox && Matches(width, height, StringTable2.Lookup(-2076429459)))
		{
			// In Letterbox mode this case is skipped, and no later Matches case covers that single
			// violation, so the result comes from the HasExplicitSize check.
			return new Dimensions3(minWidth, Math.Min(minWidth / ratio, maxHeight));
		}
		else if (Matches(width, height, StringTable2.Lookup(-2076429527)))
		{
			return new Dimensions3(Math.Max(maxHeight * ratio, minWidth), maxHeight);
		}
		else if (Matches(width, height, StringTable2.Lookup(-2076429442)))
		{
			return new Dimensions3(Math.Min(minHeight * ratio, maxWidth), minHeight);
		}
		else if (Matches(width, height, StringTable2.Lookup(-2076429480), StringTable2.Lookup(-2076429527)))
		{
			// With both maximums broken, the smaller scale factor wins; e.g. 400 by 200 with
			// maximums 300 and 100 compares 0.75 with 0.5 and returns max(minWidth, 200) by 100.
			if (maxWidth / width <= maxHeight / height)
				return new Dimensions3(maxWidth, Math.Max(minHeight, maxWidth / ratio));
			else
				return new Dimensions3(Math.Max(minWidth, maxHeight * ratio), maxHeight);
		}
		else if (Matches(width, height, StringTable2.Lookup(-2076429459), StringTable2.Lookup(-2076429442)))
		{
			// With both minimums broken, the larger scale factor wins; e.g. 100 by 50 with
			// minimums 150 and 100 compares 1.5 with 2 and returns min(maxWidth, 200) by 100.
			if (minWidth / width <= minHeight / height)
				return new Dimensions3(Math.Min(maxWidth, minHeight * ratio), minHeight);
			else
				return new Dimensions3(minWidth, Math.Min(maxHeight, minWidth / ratio));
		}
		else if (Matches(width, height, StringTable2.Lookup(-2076429459), StringTable2.Lookup(-2076429527)))
		{
			// Scaling cannot meet a raised width and a lowered height at once, so both bounds are
			// used as they are and the ratio is dropped.
			return new Dimensions3(minWidth, maxHeight);
		}
		else if (Matches(width, height, StringTable2.Lookup(-2076429480), StringTable2.Lookup(-2076429442)))
		{
			return new Dimensions3(maxWidth, minHeight);
		}
		else if (HasExplicitSize())
		{
			// With no bound broken, a size is returned only if a preferred width or height was
			// given; otherwise the result is null.
			return new Dimensions3(width, height);
		}
		else
			return null;
	}

	internal bool HasAnyConstraint()
	{
		return HasExplicitSize() ||
			HasValue(StringTable2.Lookup(-2076429459)) ||
			HasValue(StringTable2.Lookup(-2076429442)) ||
			HasValue(StringTable2.Lookup(-2076429480)) ||
			HasValue(StringTable2.Lookup(-2076429527));
	}

	internal double GetResolvedWidth()
	{
		// Values for which MathUtil.efpt returns true come back as -1.
		double result = ClampWidth();
		return MathUtil.efpt(result) ? -1 : result;
	}

	internal double GetResolvedHeight()
	{
		double result = ClampHeight();
		return MathUtil.efpt(result) ? -1 : result;
	}

	private double GetWidthValue(PropertyItem2 property, double initial)
	{
		if (IsAuto(property))
			return initial;
		return ComputeValue(property,
			referenceSize == null ? 0 : referenceSize.cpwf());
	}

	private double GetHeightValue(PropertyItem2 property, double initial)
	{
		if (IsAuto(property))
			return initial;
		return ComputeValue(property,
			referenceSize == null ? 0 : referenceSize.cpwg());
	}

	private static bool IsAuto(PropertyItem2 property)
	{
		return (property == null || property.dosx().abbg(ValueKind3.cjcu));
	}

	/// <summary>
	/// Walks the four bound keys in a fixed order and requires each one's broken state to equal its
	/// presence in keys, so one extra broken bound makes the match fail.
	/// </summary>
	private bool Matches(double width, double height, params string[] keys)
	{
		foreach (string key in new string[] { StringTable2.Lookup(-2076429480), StringTable2.Lookup(-2076429527), StringTable2.Lookup(-2076429459), StringTable2.Lookup(-2076429442) })
		{
			bool has = IsViolated(key, width, height);
			bool need = ArrayUtil2.ctkt(keys, key);
			if (has != need)
				return false;
		}
		return true;
	}

	private bool IsViolated(string key, double width, double height)
	{
		// A bound with no property never counts as broken, whatever its field holds.
		if (properties[key] == null)
			return false;

		if (key == StringTable2.Lookup(-2076429480))
			return width > maxWidth;
		if (key == StringTable2.Lookup(-2076429527))
			return height > maxHeight;
		if (key == StringTable2.Lookup(-2076429459))
			return width < minWidth;
		if (key == StringTable2.Lookup(-2076429442))
			return height < minHeight;

		return false;
	}

	private static double ComputeValue(PropertyItem2 property, double reference)
	{
		// A percentage scales the reference; e.g. a value of 50 against a reference of 800 gives
		// 400. Other values go to FontSizeCalculator.bkhp.
		if (property.dosw(ElementKind.Percentage))
			return reference / 100d * property.dosx().abbo().ayve();

		return FontSizeCalculator.bkhp(property.dosx());
	}

	private double ClampWidth()
	{
		// The candidate is the preferred width when positive, else the natural width. The minimum
		// and maximum apply only when positive; e.g. a candidate of 500 with a maximum of 400
		// gives 400. Within bounds, preferredWidth is returned.
		double width = preferredWidth > 0 ? preferredWidth : naturalSize.cpwf();
		if (minWidth > 0 && width < minWidth)
			return minWidth;
		if (maxWidth > 0 && width > maxWidth)
			return maxWidth;
		return preferredWidth;
	}

	private double ClampHeight()
	{
		var height = preferredHeight > 0 ? preferredHeight : naturalSize.cpwg();
		if (minHeight > 0 && height < minHeight)
			return minHeight;
		if (maxHeight > 0 && height > maxHeight)
			return maxHeight;
		return preferredHeight;
	}

	private bool IsPercentMaxWidthWithoutReference()
	{
		// True only when a reference size with a non-positive width is present and the
		// maximum-width property is a percentage.
		if (referenceSize == null || referenceSize.cpwf() > 0)
			return false;
		PropertyItem2 reference = properties[StringTable2.Lookup(-2076429480)];
		return reference != null && reference.dosw(ElementKind.Percentage);
	}

	private bool HasExplicitSize()
	{
		return HasValue(StringTable2.Lookup(-2076904362)) ||
			HasValue(StringTable2.Lookup(-2076904322));
	}

	private bool HasValue(string key)
	{
		PropertyItem2 value = properties[key];
		if (value == null)
			return false;

		// Only length, keyword and percentage values count as set.
		return value.dosw(ElementKind.Length) ||
			value.dosw(ElementKind.Keyword) ||
			value.dosw(ElementKind.Percentage);
	}
}
