namespace GalnoRas.Editor.HtmlCss.Css.DataTypes
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Globalization;
	using System.Runtime.InteropServices;

	/// <summary>
	/// The length data type.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode, Pack = 4)]
	[ComVisible(false)]
	[DebuggerDisplay("{this.SerializeDefault()}")]
	public struct Length : IEquatable<Length>, ICssDataType, IEquatable<ICssDataType>, ICloneable
	{
		#region Constants and Fields

		/// <summary>
		/// Single <c>byte</c> field that stores both the <see cref="Unit"/> and a flag
		/// that tells whether the value is a float (<see cref="IsFloat"/>).
		/// <para/> The lower seven bits hold the <seealso cref="Unit"/> value,
		/// the highest bit is set when this instance holds a floating-point value.
		/// </summary>
		[FieldOffset(0)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly byte unitType;

		/// <summary>
		/// Represents integer value
		/// </summary>
		[FieldOffset(4)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly int integerValue;

		/// <summary>
		/// Represents floating-point value
		/// </summary>
		[FieldOffset(4)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly float floatValue;

		#endregion

		#region Constructors and Destructors

		/// <summary>
		/// Initializes a new instance of the <see cref="Length"/> struct with integer type.
		/// </summary>
		/// <param name="unitType">
		/// The unit type.
		/// </param>
		/// <param name="integerValue">
		/// The value.
		/// </param>
		private Length(Unit unitType, int integerValue)
		{
			// Unit values must fit in the low seven bits, because the top bit of this byte is the
			// float flag. The largest member, Percent, is 16.
			byte localUnitType = (byte)unitType;
			this.unitType = localUnitType;
			// Both value fields share offset 4. The zero goes in first and the real value last, so
			// the zero write cannot overwrite the value that was just stored.
			this.floatValue = default(float);
			this.integerValue = integerValue;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Length"/> struct with float type.
		/// </summary>
		/// <param name="unitType">
		/// The unit type.
		/// </param>
		/// <param name="floatValue">
		/// The value.
		/// </param>
		private Length(Unit unitType, float floatValue)
		{
			byte localUnitType = (byte)unitType;
			// Setting the high bit marks this as a float. For example, Px (1) becomes 0x81.
			this.unitType = (byte)((1 << 7) | localUnitType);
			// integerValue and floatValue overlap, so this line must stay ahead of the float store
			// or it would wipe that value.
			this.integerValue = default(int);
			this.floatValue = floatValue;
		}

		/// <summary>
		/// Gets the <see cref="Length"/> value which defines as a '0' number with '' type.
		/// </summary>
		public static readonly Length UnitlessZero = new Length(Unit.Unitless, 0);

		/// <summary>
		/// Gets the <see cref="Length"/> value which defines as a '100' number with '%' type.
		/// </summary>
		public static readonly Length OneHundredPercents = new Length(Unit.Percent, 100);

		/// <summary>
		/// Gets the <see cref="Length"/> value which defines as a '50' number with '%' type.
		/// </summary>
		public static readonly Length FiftyPercents = new Length(Unit.Percent, 50);

		/// <summary>
		/// Gets the <see cref="Length"/> value which defines as a '0' number with '%' type.
		/// </summary>
		public static readonly Length ZeroPercents = new Length(Unit.Percent, 0);
		#endregion

		public static Length FromValueWithUnit(float value, Unit unit)
		{
			// Rejecting undefined units keeps a cast value of 128 or more from landing on the
			// float flag bit.
			if (!Enum.IsDefined(typeof(Unit), unit))
				throw new InvalidEnumArgumentException("unit", (int)unit, unit.GetType());
			// A float that is near zero is stored as integer zero. It then serializes and compares
			// like an exact 0.
			if (ValueHelpers.IsNearZero(value))
				return new Length(unit, 0);
			return new Length(unit, value);
		}

		public static Length FromValueWithUnit(double value, Unit unit)
		{
			if (!Enum.IsDefined(typeof(Unit), unit))
				throw new InvalidEnumArgumentException("unit", (int)unit, unit.GetType());
			// Narrowing to float can lose precision for large or finely fractioned doubles.
			return new Length(unit, (float)value);
		}

		public static Length FromValueWithUnit(int value, Unit unit)
		{
			if (!Enum.IsDefined(typeof(Unit), unit))
				throw new InvalidEnumArgumentException("unit", (int)unit, unit.GetType());
			return new Length(unit, value);
		}

		internal static Length FromCssNumber(NumericValue value, Unit unit)
		{
			if (!Enum.IsDefined(typeof(Unit), unit))
				throw new InvalidEnumArgumentException("unit", (int)unit, unit.GetType());
			// Integer input keeps the integer form, so SerializeDefault writes it back without a
			// decimal point.
			if (value.GetNumberKind() == NumericValue.NumberKind.Integer)
				return new Length(unit, value.GetIntegerValue());
			return new Length(unit, value.GetFloatValue());
		}

        #region Public Properties

		/// <summary>
		/// Gets a value indicating whether current <see cref="Length"/> object value is equal to 0.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is unitless zero; otherwise, <c>false</c>.
		/// </value>
		public bool IsUnitlessZero
		{
			get
			{
				// Zero in any other unit is not counted here. IsZero covers that case.
				if (this.UnitType != Unit.Unitless)
					return false;
				if (this.IsInteger)
					return this.integerValue == 0;
				return ValueHelpers.IsNearZero(this.floatValue);
			}
		}

		/// <summary>
		/// Gets the type of the unit this instance refers to.
		/// </summary>
		/// <value>
		/// The type of the unit.
		/// </value>
		public Unit UnitType
		{
			get
			{
				// Clearing the flag bit leaves only the unit, so 0x81 reads as Px.
				byte unit = (byte)(this.unitType & ~(1 << 7));
				return (Unit)unit;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is integer.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is integer; otherwise, <c>false</c>.
		/// </value>
		public bool IsInteger
		{
			get
			{
				// Shifting a byte right by 7 always gives 0 or 1.
				return (this.unitType >> 7) == 0;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is float.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is float; otherwise, <c>false</c>.
		/// </value>
		public bool IsFloat
		{
			get
			{
				return (this.unitType >> 7) == 1;
			}
		}

		internal NumericValue.NumberKind GetNumberKind()
        {
			// A cleared flag maps to NumberKind value 0 and a set flag to value 1. This relies on
			// NumberKind numbering its integer and float kinds that way.
			return (NumericValue.NumberKind)(this.unitType >> 7);
		}

		/// <summary>
		/// Gets the float value of this instance.
		/// </summary>
		public float FloatValue
		{
			get
			{
				if (this.IsFloat)
					return this.floatValue;
				// Integers above 2^24 can lose precision when widened to float.
				return this.integerValue;
			}
		}

		/// <summary>
		/// Gets the int value of this instance.
		/// </summary>
		public int IntegerValue
		{
			get
			{
				if (this.IsInteger)
					return this.integerValue;
				throw new InvalidOperationException($"Current {"length"} value '{this.floatValue}' is a Float number, but not Integer");
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance to represent absolute <see cref="Unit"/> value.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is absolute; otherwise, <c>false</c>.
		/// </value>
		public bool IsAbsolute
		{
			get
			{
				// Unitless is neither absolute nor relative.
				return this.UnitType == Unit.In || this.UnitType == Unit.Mm || this.UnitType == Unit.Pc || this.UnitType == Unit.Px || this.UnitType == Unit.Pt || this.UnitType == Unit.Cm;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance to represent relative <see cref="Unit"/> value.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is relative; otherwise, <c>false</c>.
		/// </value>
		public bool IsRelative
		{
			get
			{
				return this.UnitType == Unit.Ch || this.UnitType == Unit.Em || this.UnitType == Unit.Ex
					   || this.UnitType == Unit.Rem || this.UnitType == Unit.Vh || this.UnitType == Unit.Vw
					   || this.UnitType == Unit.Vmax || this.UnitType == Unit.Vmin || this.UnitType == Unit.Percent;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the numeric value of this instance is zero.
		/// </summary>
		public bool IsZero
		{
			get
			{
				if (this.IsInteger)
					return this.integerValue == 0;

				return ValueHelpers.IsNearZero(this.floatValue);
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is negative.
		/// </summary>
		public bool IsNegative
		{
			get
			{
				if (this.IsInteger)
					return this.integerValue < 0;

				return this.floatValue < 0;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance positive.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is positive; otherwise, <c>false</c>.
		/// </value>
		public bool IsPositive
		{
			get
			{
				if (this.IsInteger)
					return this.integerValue > 0;

				return this.floatValue > 0;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is unitless non zero.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is unitless non zero; otherwise, <c>false</c>.
		/// </value>
		public bool IsUnitlessNonZero
		{
			get
			{
				return this.UnitType == Unit.Unitless && !this.IsZero;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Converts current <see cref="Length"/> object to pixel value.
		/// Supports absolute values only.
		/// </summary>
		/// <returns>
		/// Value in pixels.
		/// </returns>
		public float ToPixel()
		{
			Unit unitType = this.UnitType;
			switch (unitType)
			{
				// to pixel
				case Unit.In:
					return this.FloatValue * 96f;
				case Unit.Mm:
					// 1in is 25.4mm, which equals 127/5mm, so 1mm is 96*5/127 px. For example,
					// 25.4mm gives 96px.
					return this.FloatValue * 5f * 96f / 127f;
				case Unit.Pc:
					// 1pc is 12pt and 72pt is 96px, so 1pc is 16px.
					return this.FloatValue * 12f * 96f / 72f;
				case Unit.Pt:
					return this.FloatValue * 96f / 72f;
				case Unit.Cm:
					// 1cm is 50/127in. For example, 2.54cm gives 96px.
					return this.FloatValue * 50f * 96f / 127f;
				case Unit.Px:
					return this.FloatValue;
				case Unit.Unitless:
					throw new InvalidOperationException(string.Format("Unitless value '{0}' cannot be converted to pixels", this.FloatValue));
				case Unit.Em:
				case Unit.Ex:
				default:
					// Em, Ex and every other relative unit throw here. They need context that this
					// value does not have.
					throw new InvalidOperationException("A relative unit " + unitType + " cannot be converted to the pixel, which belongs to the absolute units.");
			}
		}

		/// <summary>
		/// Converts current <see cref="Length"/> object to specified absolute <see cref="Unit"/> value.
		/// Supports absolute values only.
		/// </summary>
		/// <param name="unit">The specified absolute <see cref="Unit"/> value.</param>
		/// <returns>
		/// Value in specified absolute <see cref="Unit"/> value.
		/// </returns>
		public float To(Unit unit)
		{
			// ToPixel throws for unitless and relative sources before any target unit is checked.
			float pixel = this.ToPixel();
			switch (unit)
			{
				// from pixel
				case Unit.In:
					return pixel / 96f;
				case Unit.Mm:
					// This is the inverse of the Mm branch in ToPixel: px * 25.4 / 96, so 96px
					// gives 25.4mm.
					return pixel * 127f / 480f;
				case Unit.Pc:
					// 72/1152 is 1/16, so 16px gives 1pc.
					return pixel * 72f / 1152f;
				case Unit.Pt:
					return pixel * 72f / 96f;
				case Unit.Cm:
					// px * 2.54 / 96, so 96px gives 2.54cm.
					return pixel * 127f / 4800f;
				case Unit.Px:
					return pixel;
				default:
					throw new InvalidOperationException("An absolute unit " + unit + " cannot be converted to a relative one.");
			}
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents to specified <see cref="Unit"/> value.
		/// <para/><strong><em>Attention:</em></strong> the returned string value recalculated,
		/// but not the most original value, used for creating an exact <see cref="Length"/> object 
		/// (if was created through the constructor or <c>FromValueWithUnit</c> methods)
		/// </summary>
		/// <param name="unit">The specified <see cref="Unit"/>.</param>
		/// <returns>
		/// A <see cref="System.String"/> that represents to specified <see cref="Unit"/> value.
		/// </returns>
		public string ToStringSpecified(Unit unit)
		{
			if (!Enum.IsDefined(typeof(Unit), unit))
				throw new InvalidEnumArgumentException("unit", (int)unit, unit.GetType());
			// Unitless has no suffix and cannot be reached by To, so it is rejected up front.
			if (unit == Unit.Unitless)
				throw new ArgumentOutOfRangeException("unit");

			// Only absolute units reach this point, and their lowercased enum names match the keys
			// that GetUnitFromName accepts.
			return this.To(unit).ToString(CultureInfo.InvariantCulture) + unit.ToString().ToLowerInvariant();
		}

		/// <summary>
		/// Serializes to a string in an exact format what passed during the construction process.
		/// <para/>If the length was constructed with integer value with pair of a <see cref="Unit"/>,
		/// will presented in exact same value.
		/// <para/>If it was constructed with float value with pair of a <see cref="Unit"/>, will also return 
		/// same value as passed to construct.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents this instance.</returns>
		public string SerializeDefault()
		{
			// A unitless zero, integer or float, always writes as "0".
			if (this.IsUnitlessZero)
				return "0";

			string value = this.IsInteger
				? this.integerValue.ToString(CultureInfo.InvariantCulture)
				: this.floatValue.ToString(CultureInfo.InvariantCulture);

			if (this.UnitType == Unit.Unitless)
				return value;

			// Percent needs its own branch because its enum name would otherwise be written out as
			// "percent".
			if (this.UnitType == Unit.Percent)
				return value + '%';

			// Lowercased enum names match the parser's unit keys, so Parse can read this output
			// back.
			return value + this.UnitType.ToString().ToLowerInvariant();
		}

		/// <summary>
		/// Multiply integer value of length by integer factor.
		/// </summary>
		/// <param name="multiplicand">A Length struct, the value of which should be multiplied.</param>
		/// <param name="factor">An integer multiplier.</param>
		/// <returns>Product of multiplication</returns>
		public static Length operator *(Length multiplicand, int factor)
		{
			// An integer length stays integer. A float product goes through the float factory, so
			// a result near zero becomes integer zero.
			return multiplicand.IsInteger ? 
				Length.FromValueWithUnit(multiplicand.IntegerValue * factor, multiplicand.UnitType) 
				: Length.FromValueWithUnit(multiplicand.FloatValue * factor, multiplicand.UnitType);
		}

		/// <summary>
		/// Compares equality of two instances.
		/// </summary>
		/// <param name="a">First value to compare.</param>
		/// <param name="b">Second value to compare.</param>
		/// <returns>
		/// <c>true</c> if two instances are equal; otherwise, <c>false</c>.
		/// </returns>
		private static bool AreEqual(Length a, Length b)
		{
			// integerValue shares its bits with floatValue, so this also compares float bit
			// patterns. The same unit, kind and bits always mean equality.
			if (a.unitType == b.unitType && a.integerValue == b.integerValue)
				return true;

			// All zeros are equal regardless of unit, so 0px == 0% == 0.
			if (a.IsZero && b.IsZero)
				return true;

			// The same unit stored in different kinds is compared numerically, so integer 2px
			// equals float 2.0px.
			if (a.UnitType == b.UnitType && a.IsInteger != b.IsInteger)
				return ValueHelpers.AreEqual(a.FloatValue, b.FloatValue);

			// Absolute units are compared in pixels with a 1e-5 tolerance, so 1in == 96px == 72pt.
			if (a.IsAbsolute && b.IsAbsolute)
			{
				float aPixel = a.ToPixel();
				float bPixel = b.ToPixel();
				return Math.Abs(aPixel - bPixel) < 1e-05f;
			}

			// Different relative units, or a relative unit against an absolute one, never compare
			// equal unless both are zero.
			return false;
		}

		/// <summary>
		/// Indicates whether the current instance is equal to another instance of the same type.
		/// </summary>
		/// <param name="other">The <see cref="Length"/> to compare.</param>
		/// <returns>
		/// true if the current instance is equal to the other parameter; otherwise, false.
		/// </returns>
		public bool Equals(Length other)
		{
			return AreEqual(this, other);
		}

		bool IEquatable<ICssDataType>.Equals(ICssDataType other)
		{
			// Going through the object overload means only a boxed Length can be equal. Other
			// ICssDataType implementations never are.
			return this.Equals((object)other);
		}

		/// <summary>
		/// Determines whether the specified <see cref="System.Object" /> is equal to this instance.
		/// </summary>
		/// <param name="obj">The object to compare with the current instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance;
		///   otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			// This matches only a boxed Length. Any other type yields null and so false.
			var other = obj as Length?;
			if (other == null)
				return false;

			return AreEqual(this, other.Value);
		}

		/// <summary>
		/// Determines whether two <see cref="Length"/> values are equal.
		/// </summary>
		/// <param name="left">Left value.</param>
		/// <param name="right">Right value.</param>
		/// <returns>
		/// <c>true</c> if the values are equal; otherwise, <c>false</c>.
		/// </returns>
		public static bool operator ==(Length left, Length right)
		{
			return AreEqual(left, right);
		}

		/// <summary>
		/// Determines whether two <see cref="Length"/> values are not equal.
		/// </summary>
		/// <param name="left">Left value.</param>
		/// <param name="right">Right value.</param>
		/// <returns>
		/// <c>true</c> if the values are not equal; otherwise, <c>false</c>.
		/// </returns>
		public static bool operator !=(Length left, Length right)
		{
			return !AreEqual(left, right);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
		/// </returns>
		public override int GetHashCode()
		{
			// Equality spans units and kinds, so the hash uses only coarse categories: all zeros
			// share one hash, all absolute units share another, and other units hash by unit.
			if (this.IsZero)
				return 0;
			return this.IsAbsolute ? -1 : ((int)this.UnitType).GetHashCode();
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <value>
		/// A new object that is a copy of this instance.
		/// </value>
		public Length Clone()
		{
			return this.IsInteger ? new Length(this.UnitType, this.integerValue) : new Length(this.UnitType, this.floatValue);
		}

		object ICloneable.Clone()
		{
			return this.Clone();
		}

		/// <summary>
		/// Gets the <see cref="Unit"/> value from name passed in a <c>string</c> object.
		/// </summary>
		/// <param name="unitName">The name of the unit.</param>
		/// <returns>
		/// Unpacked <see cref="Unit"/> value from <c>string</c>, otherwise -
		/// returns the <see cref="Unit.Unitless"/> value if the unit name was not matched
		/// with any of available units.
		/// </returns>
		public static Unit GetUnitFromName(string unitName)
		{
			// A null or empty name maps to Unitless, as does any unknown name. TryParse treats
			// Unitless as a failure to find a unit.
			if (string.IsNullOrEmpty(unitName))
				return Unit.Unitless;

			// Surrounding whitespace and case are ignored, so " PX " gives Px.
			string input = unitName.Trim().ToLowerInvariant();
			switch (input)
			{
				#region Absolute length units

				case "px":
					return Unit.Px;
				case "cm":
					return Unit.Cm;
				case "mm":
					return Unit.Mm;
				case "in":
					return Unit.In;
				case "pt":
					return Unit.Pt;
				case "pc":
					return Unit.Pc;

				#endregion
				#region Font-relative length units

				case "rem":
					return Unit.Rem; // ("rem" units are relative to font-size of the root element)
				case "em":
					return Unit.Em; // font size of the relative element
				case "ch":
					return Unit.Ch; // width of the "0" (ZERO, U+0030) glyph in the font used to render it
				case "ex":
					return Unit.Ex; // x-height of the relative elements font

				#endregion
				#region Viewport-percentage lengths

				case "vw":
					return Unit.Vw; // Equal to 1% of the width of the initial containing block.
				case "vh":
					return Unit.Vh; // Equal to 1% of the height of the initial containing block.
				case "vmin":
					return Unit.Vmin; // Equal to 1% of the height or width of the initial containing block, whichever is smaller.
				case "vmax":
					return Unit.Vmax; // Equal to 1% of the height or width of the initial containing block, whichever is greater.

				#endregion
				#region Percentages

				case "%":
					return Unit.Percent;

				#endregion
				default:
					return Unit.Unitless;
			}
		}

		/// <summary>
		/// Tries to parse the specified string value to the appropriate <see cref="Length"/> value.
		/// </summary>
		/// <param name="input">The string representation value.</param>
		/// <param name="result">The result of parsing.
		/// <para/>If not succeed, will set to <strong><em>UnitlessZero</em></strong> by default.</param>
		/// <returns>
		/// true if parsing succeed; otherwise, false.
		/// </returns>
		public static bool TryParse(string input, out Length result)
		{
			if (string.IsNullOrEmpty(input))
			{
				result = UnitlessZero;
				return false;
			}

			// Lowercasing here means the unit suffix only ever needs lowercase matching.
			string normalized = input.Trim().ToLowerInvariant();

			// A plain "0" returns the shared UnitlessZero instance directly.
			if (normalized == "0")
			{
				result = UnitlessZero;
				return true;
			}

			// Only a leading sign is allowed, so "12", "-3" and "+5" parse as unitless integers.
			if (int.TryParse(normalized, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out int num))
			{
				result = FromValueWithUnit(num, Unit.Unitless);
				
				return true;
			}

			// Decimal points are allowed but exponents are not, so "1.5" parses here and "1e5"
			// falls through.
			if (float.TryParse(normalized, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, 
				CultureInfo.InvariantCulture, out float nuu))
			{
				result = FromValueWithUnit(nuu, Unit.Unitless);
				
				return true;
			}

			// we got a value with unit, lets try find out which one
			
			int unitMarkerPos = -1;
			// The scan runs from the end, so for "12.5px" the last digit sits at index 3 and the
			// suffix is "px".
			for (int i = normalized.Length - 1; i >= 0; i--)
			{
				if (char.IsDigit(normalized[i]))
				{
					unitMarkerPos = i;
					break;
				}
			}

			// Text with no digits, such as "auto", fails here.
			if (unitMarkerPos < 0)
			{
				result = UnitlessZero;
				return false;
			}

			string unitRaw = normalized.Substring(unitMarkerPos + 1);

			// The input is already trimmed, so a leading space means a gap between number and
			// unit, as in "12 px".
			if (unitRaw.StartsWith(" ", StringComparison.Ordinal))
			{
				// highly unlikely a valid css length value
				result = UnitlessZero;
				return false;
			}

			Unit packedUnit = GetUnitFromName(unitRaw);

			// An empty suffix also maps to Unitless. A number with an exponent and no unit
			// therefore fails here.
			if (packedUnit == Unit.Unitless)
			{
				result = UnitlessZero;
				return false;
			}

			string componentNum = normalized.Substring(0, unitMarkerPos + 1);

			// An integer number keeps the integer form, so "10px" stores integer 10.
			if (int.TryParse(componentNum, NumberStyles.Integer, CultureInfo.InvariantCulture, out int inum))
			{
				result = new Length(packedUnit, inum);
				
				return true;
			}

			// A fraction made only of zeros is stored as an integer, so "12.00px" becomes integer
			// 12 while "12.50px" stays a float.
			int cutpt = componentNum.LastIndexOf('.');
			if (cutpt >= 0)
			{
				// check whether there are any non-zero digits after the dot
				bool affirm = false;
				for (int j = cutpt + 1; j < componentNum.Length; j++)
				{
					if (componentNum[j] != '0')
					{
						affirm = true;
						break;
					}
				}
				
				if (!affirm && int.TryParse(componentNum.Substring(0, cutpt), NumberStyles.Integer, 
					CultureInfo.InvariantCulture, out int num2))
				{
					result = new Length(packedUnit, num2);
					
					return true;
				}
			}

			// NumberStyles.Float accepts exponents, so "1e2px" becomes a float 100px.
			if (float.TryParse(componentNum, NumberStyles.Float, CultureInfo.InvariantCulture, out float num3))
			{
				// The factory turns a near-zero float into integer zero.
				result = FromValueWithUnit(num3, packedUnit);
				
				return true;
			}

			result = UnitlessZero;
			
			return false;
		}

		/// <summary>
		/// Parses the specified string value to the appropriate <see cref="Length"/> value.
		/// </summary>
		/// <param name="input">The string representation value.</param>
		/// <returns>
		/// A <see cref="Length"/> with value and unit.
		/// </returns>
		/// <exception cref="ArgumentException">Input string is invalid</exception>
		public static Length Parse(string input)
		{
			if (TryParse(input, out Length result))
			{
				return result;
			}

			// Parse throws in every case where TryParse would return false, including null or
			// empty input.
			throw new ArgumentException("Input string is invalid", "input");
		}

		#endregion

		/// <summary>
		/// Available length units
		/// </summary>
		public enum Unit
		{
			/// <summary>
			/// The unitless length type
			/// </summary>
			Unitless = 0,

			/// <summary>
			/// The Px (Pixel) length type
			/// </summary>
			Px = 1,

			/// <summary>
			/// The Em (font size of the element) length type
			/// </summary>
			Em,

			/// <summary>
			/// The Ex (x-height of the elements font) length type
			/// </summary>
			Ex,

			/// <summary>
			/// The Cm (Centimeter) length type
			/// </summary>
			Cm,

			/// <summary>
			/// The Mm (Millimeter) length type
			/// </summary>
			Mm,

			/// <summary>
			/// The In (Inch) length type
			/// </summary>
			In,

			/// <summary>
			/// The Pt (Point) length type
			/// </summary>
			Pt,

			/// <summary>
			/// The Pc (Pica) length type
			/// </summary>
			Pc,

			/// <summary>
			/// The Ch (width of the "0" glyph) length type
			/// </summary>
			Ch,

			/// <summary>
			/// The Rem (font size of the root element) length type
			/// </summary>
			Rem,

			/// <summary>
			/// The Vw (1% of the viewport width) length type
			/// </summary>
			Vw,

			/// <summary>
			/// The Vh (1% of the viewport height) length type
			/// </summary>
			Vh,

			/// <summary>
			/// The Vmin (1% of the smaller viewport dimension) length type
			/// </summary>
			Vmin,

			/// <summary>
			/// The Vmax (1% of the larger viewport dimension) length type
			/// </summary>
			Vmax,

			/// <summary>
			/// The Percent length type
			/// </summary>
			Percent
		}
	}
}
