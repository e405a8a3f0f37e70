/*
 * Holds a colour as three hue, saturation and brightness fractions, and derives the red, green and
 * blue channels of the base colour from them through ColorConversion.HsvChannel whenever they are
 * set. GetEntries hands the three fractions back as double values in that same order.
 */
using System;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.Sources;
namespace ZenviNor
{
	internal sealed class BarycentricWeights : RgbRatioColor
	{
		private double hue;
		private double saturation;
		private double brightness;
		public override TypedValue[] GetEntries()
		{
			return new TypedValue[3]
			{
				new DoubleValue(hue),
				new DoubleValue(saturation),
				new DoubleValue(brightness)
			};
		}
		/// <summary>
		/// Entries are checked and stored one at a time. A bad saturation or brightness therefore
		/// throws after hue, and possibly saturation, has already been replaced. The RGB channels
		/// are recomputed only after all three entries pass.
		/// </summary>
		public override void SetEntries(params TypedValue[] entries)
		{
			if (entries == null)
			{
				throw new ArgumentNullException(ResourceStrings2.GetString(-923446212));
			}
			if (entries.Length != GetEntryCount())
			{
				throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923446271));
			}
			double value;
			if (!TypedValue.TryGetDouble(entries[0], out value))
			{
				throw new Exception(ResourceStrings2.GetString(-923446250));
			}
			// The range is inclusive: 0.0 and 1.0 are both accepted, while 1.0001 is rejected.
			if (value < 0.0 || value > 1.0)
			{
				throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923445765));
			}
			hue = value;
			if (!TypedValue.TryGetDouble(entries[1], out value))
			{
				throw new Exception(ResourceStrings2.GetString(-923445854));
			}
			if (value < 0.0 || value > 1.0)
			{
				throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923445872));
			}
			saturation = value;
			if (!TypedValue.TryGetDouble(entries[2], out value))
			{
				throw new Exception(ResourceStrings2.GetString(-923445952));
			}
			if (value < 0.0 || value > 1.0)
			{
				throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923445954));
			}
			brightness = value;
			// Each channel call passes a different selector integer along with the same three
			// fractions.
			SetRed(ColorConversion.HsvChannel(5, hue, saturation, brightness));
			SetGreen(ColorConversion.HsvChannel(3, hue, saturation, brightness));
			SetBlue(ColorConversion.HsvChannel(1, hue, saturation, brightness));
		}
	}
}
