/*
 * Keeps a rational as a numerator and a denominator and passes their double quotient to the base
 * value. It writes the pair as invariant text, so a numerator of 5 and a denominator of 2 become
 * "5/2".
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Standards.Xmp
{
	[ComVisible(false)]
	public sealed class XmpRational : XmpValueBase
	{
		public long Numerator { get; private set; }

		public long Denominator { get; private set; }

		public double DoubleValue => Divide(Numerator, Denominator);

		public XmpRational(long numerator, long denominator)
			: base(Divide(numerator, denominator))
		{
			Numerator = numerator;
			Denominator = denominator;
		}

		public override string GetXmpRepresentation()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0}/{1}", Numerator, Denominator);
		}

		private static double Divide(long numerator, long denominator)
		{
			// Both parts are cast before dividing, so 1 and 3 give about 0.333 rather than integer
			// 0. A zero denominator yields infinity or NaN instead of an exception.
			return (double)numerator / (double)denominator;
		}

		private static string[] SplitRational(string value)
		{
			Guard.ThrowIfNullOrEmpty(value, "value");
			string[] array = value.Split('/');
			// Exactly one slash is required: "1/2" gives two parts, while "1/2/3" or "12" throws.
			if (array.Length != 2)
			{
				throw XmpValueBase.CreateInvalidValueException();
			}
			return array;
		}
	}
}
