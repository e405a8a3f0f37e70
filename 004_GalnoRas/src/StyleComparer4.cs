/*
 * Compares the formatting of two change elements property by property through reflection and
 * records each differing property with its old and new value. Doubles are rounded before
 * comparing, XForm differs only through its own rounded properties, and GroupInfo is never
 * reported.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using GalnoRas.Comparison.Result;

static class StyleComparer4
{
	public static global::GalnoRas.Comparison.Result.StyleChangeInfo[] CompareStyles(ChangeElement source, ChangeElement target)
	{
		global::GalnoRas.Comparison.Result.StyleChangeInfo[] result;
		try
		{
			// Any failure, reflection and conversion errors included, is logged and replaced by
			// bbf.
			result = CompareFormatting(source, target);
		}
		catch (Exception ex)
		{
			LoggerHub.LogError("Fatal error in Styles Comparer" + ex.Message, ex);
			throw new bbf();
		}

		return result;
	}

	private static global::GalnoRas.Comparison.Result.StyleChangeInfo[] CompareFormatting(ChangeElement source, ChangeElement target)
	{
		var list = new List<global::GalnoRas.Comparison.Result.StyleChangeInfo>();
		var r = source.GetFormatting();
		var r2 = target.GetFormatting();
		// Null formatting on either side yields an empty array.
		if (r != null && r2 != null)
		{
			// Getters come from the source's runtime type and are also run on the target, so both
			// must share it, or Invoke throws and ends up as bbf.
			foreach (PropertyInfo propertyInfo in r.GetType().GetProperties())
			{
				var obj = propertyInfo.GetGetMethod().Invoke(r, new object[0]);
				var obj2 = propertyInfo.GetGetMethod().Invoke(r2, new object[0]);
				if (AreValidDoubles(obj, obj2))
				{
					// Non-NaN doubles are compared after Convert.ToInt16 rounding. 10.2 against
					// 10.4 both give 10 and match, while 10.4 against 10.6 give 10 and 11 and are
					// reported.
					if (!object.Equals(Convert.ToInt16(obj), Convert.ToInt16(obj2)) && !IsSameRgbColor(obj, obj2))
					{
						var styleChangeInfo = new StyleChangeInfo();
						styleChangeInfo.PropertyName = propertyInfo.Name;
						styleChangeInfo.OldValue = obj;
						styleChangeInfo.NewValue = obj2;
						list.Add(styleChangeInfo);
					}
				}
				else if (!object.Equals(obj, obj2) && !BoolArrays.AllTrue(new[] { propertyInfo.Name.Equals("XForm"), !IsTransformChanged(obj, obj2) }) && !propertyInfo.Name.Equals("GroupInfo"))
				{
					// This branch also takes NaN pairs, which object.Equals treats as equal.
					var styleChangeInfo = new StyleChangeInfo
					{
						PropertyName = propertyInfo.Name,
						OldValue = obj,
						NewValue = obj2
					};
					list.Add(styleChangeInfo);
				}
			}
		}

		return list.ToArray();
	}

	/// <summary>
	/// Compares each public property of two ITransformValues after Convert.ToInt32 rounding,
	/// ignoring PinX and PinY. If either value is not an ITransformValues, the result is false.
	/// </summary>
	private static bool IsTransformChanged(object first, object second)
	{
		var r = first as ITransformValues;
		var r2 = second as ITransformValues;
		if (r != null && r2 != null)
		{
			foreach (PropertyInfo propertyInfo in r.GetType().GetProperties())
			{
				var obj = propertyInfo.GetGetMethod().Invoke(r, new object[0]);
				var obj2 = propertyInfo.GetGetMethod().Invoke(r2, new object[0]);
				if (BoolArrays.AllTrue(new[] { !object.Equals(Convert.ToInt32(obj), Convert.ToInt32(obj2)), !propertyInfo.Name.Equals("PinX"), !propertyInfo.Name.Equals("PinY") }))
				{
					return true;
				}
			}
		}

		return false;
	}

	private static bool AreValidDoubles(object first, object second)
	{
		return first is double && second is double && !double.IsNaN(Convert.ToDouble(first)) && !double.IsNaN(Convert.ToDouble(second));
	}

	/// <summary>
	/// True when both are colors with equal red, green and blue and at least one alpha is 255; RGB
	/// 10,20,30 with alphas 255 and 128 match.
	/// </summary>
	private static bool IsSameRgbColor(object first, object second)
	{
		if (first is System.Drawing.Color && second is System.Drawing.Color)
		{
			var aColor = (System.Drawing.Color)first;
			var bColor = (System.Drawing.Color)second;

			if (BoolArrays.AllTrue(new[] { aColor.B == bColor.B, aColor.R == bColor.R, aColor.G == bColor.G, aColor.A == 255 || bColor.A == 255 }))
			{
				return true;
			}
		}

		return false;
	}
}
