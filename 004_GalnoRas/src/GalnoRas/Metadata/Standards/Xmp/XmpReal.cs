using System.Globalization;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Standards.Xmp
{
	[ComVisible(false)]
	public sealed class XmpReal : XmpValueBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="XmpReal"/> class.
		/// </summary>
		public XmpReal(double value)
			: base(value)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="XmpReal"/> class from the value's XMP text.
		/// </summary>
		public XmpReal(string value)
			: this(ParseDouble(value))
		{
		}

		public double Value => ToStruct(0.0);

		public override string GetXmpRepresentation()
		{
			// Invariant culture always writes '.' as the decimal point, so 1.5 becomes "1.5".
			return Value.ToString(CultureInfo.InvariantCulture);
		}

		private static double ParseDouble(string value)
		{
			Guard.ThrowIfNullOrEmpty(value, "value");
			// NumberStyles.Any also allows thousands separators and currency symbols, so "1,000.5"
			// parses to 1000.5.
			if (!double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out var result))
			{
				throw XmpValueBase.CreateInvalidValueException();
			}
			return result;
		}
	}
}
