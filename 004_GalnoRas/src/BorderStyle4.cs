using System;
using System.Diagnostics;

	/// <summary>
	/// Describes possible values for the Border Style attribute.
	/// </summary>
	internal struct BorderStyle4 : IEquatable<BorderStyle4>
	{
		#region physical values

		/// <summary>Specifies nothing</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static readonly BorderStyle4 None = new BorderStyle4(0);

		/// <summary>Specifies hidden cells</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static readonly BorderStyle4 Hidden = new BorderStyle4(1);

		/// <summary>Specifies dotted cells</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static readonly BorderStyle4 Dotted = new BorderStyle4(2);

		/// <summary>Specifies dashed cells</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static readonly BorderStyle4 Dashed = new BorderStyle4(3);

		/// <summary>Specifies solid cells</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static readonly BorderStyle4 Solid = new BorderStyle4(4);

		/// <summary>Specifies double cells</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static readonly BorderStyle4 Double = new BorderStyle4(5);

		/// <summary>Specifies groove cells</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static readonly BorderStyle4 Groove = new BorderStyle4(6);

		/// <summary>Specifies ridge cells</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static readonly BorderStyle4 Ridge = new BorderStyle4(7);

		/// <summary>Specifies inset cells</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static readonly BorderStyle4 Inset = new BorderStyle4(8);

		/// <summary>Specifies outset cells</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static readonly BorderStyle4 Outset = new BorderStyle4(9);
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="BorderStyle4"/> structure
		/// </summary>
		/// <remarks>
		/// This constructor should not be used by external code. Instead use a set of static fields defined above
		/// </remarks>
		private BorderStyle4(byte value) { this.value = value; }

		/// <summary>Specifies whether or not value is the None value</summary>
		public bool IsNone() { return value == 0; }

		/// <summary>Returns a string representation of this value</summary>
		public string ToCssName()
		{
			// The codes 0 to 9 must stay in step with the static fields, FromValue and
			// ParseCssName. Adding a style means updating all four.
			switch (value)
			{
				case 0: return "none";
				case 1: return "hidden";
				case 2: return "dotted";
				case 3: return "dashed";
				case 4: return "solid";
				case 5: return "double";
				case 6: return "groove";
				case 7: return "ridge";
				case 8: return "inset";
				case 9: return "outset";
				default: throw new System.InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", value));
			}
		}

		/// <summary>Returns a string representation of this value</summary>
		public override string ToString() { return ToCssName(); }

		/// <summary>Returns a numeric representation (integer value) of this value</summary>
		public byte GetValue() { return value; }

		#region IEquatable<BorderStyle4> implementation
		/// <summary>Specifies whether or not this object has the same value as the object
		/// parameter. Returns <b>true</b> if the objects are equal, <b>false</b> otherwise.</summary>
		/// <param name="other">implements <see cref="IEquatable{BorderStyle4}"/> interface</param>
		public bool Equals(BorderStyle4 other) { return value == other.value; }

		/// <summary>Specifies whether or not this object has the same value as the object
		/// parameter. Returns <b>true</b> if the objects are equal, <b>false</b> otherwise.</summary>
		/// <param name="obj">implements <see cref="object"/> usual overload</param>
		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			// Null and boxed values of other types are never equal. Only a boxed BorderStyle4
			// compares by code.
			if (obj is BorderStyle4) return Equals((BorderStyle4)obj);
			return false;
		}

		/// <summary>Returns a hash code</summary>
		public override int GetHashCode() { return value.GetHashCode(); }

		/// <summary>Implements comparison operator = which is logical. Ie returns <b>true</b> if the objects are equal, <b>false</b> otherwise.</summary>
		public static bool operator==(BorderStyle4 a, BorderStyle4 b) { return a.value == b.value; }

		/// <summary>Implements comparison operator &lt;&gt; which is logical. Ie returns <b>true</b> if the objects are not equal, <b>false</b> otherwise.</summary>
		public static bool operator!=(BorderStyle4 a, BorderStyle4 b) { return a.value != b.value; }
		#endregion

		#region string to value

		/// <summary>Parses a string value and returns a new instance of the <see cref="BorderStyle4"/> type</summary>
		/// <param name="input">A string value</param>
		public static BorderStyle4 ParseCssName(string input)
		{
			// This check runs first, so ToLowerInvariant and the hasher only see input it accepts.
			if (TextDirectionHelper.IsWhiteSpaceOnly(input))
				throw new System.ArgumentException("Input string cannot be NULL, empty or whitespaces", nameof(input));

			// Lowercasing makes the match case-insensitive, so "SOLID" and "Solid" both parse to
			// Solid.
			var str = input.ToLowerInvariant();
			var hash = StringHasher2.ComputeHash(str);
			// The hash only narrows the candidates. Each case then compares the full string,
			// because different strings can share a hash value. The case labels are what
			// StringHasher2 yields for the lowercase names, so changing the hasher or the
			// lowercasing breaks every case.
			switch (hash)
			{
				case 700398725: // "outset"
					if (str == "outset") return BorderStyle4.Outset;
					break;
				case 1008171888: // "ridge"
					if (str == "ridge") return BorderStyle4.Ridge;
					break;
				case 1044029739: // "groove"
					if (str == "groove") return BorderStyle4.Groove;
					break;
				case 1187964141: // "dotted"
					if (str == "dotted") return BorderStyle4.Dotted;
					break;
				case 2135852838: // "inset"
					if (str == "inset") return BorderStyle4.Inset;
					break;
				case 2699759368: // "double"
					if (str == "double") return BorderStyle4.Double;
					break;
				case 2913447899: // "none"
					if (str == "none") return BorderStyle4.None;
					break;
				case 2973793012: // "solid"
					if (str == "solid") return BorderStyle4.Solid;
					break;
				case 4029489596: // "dashed"
					if (str == "dashed") return BorderStyle4.Dashed;
					break;
				case 4128829753: // "hidden"
					if (str == "hidden") return BorderStyle4.Hidden;
					break;
			}

			// Reached for any unknown name, including one whose hash matches a known name but
			// whose text differs.
			throw new System.FormatException("Cannot recognize an input string as a valid value");
		}

		/// <summary>Parses a byte value and returns a new instance of the <see cref="BorderStyle4"/> type</summary>
		/// <param name="input">A byte value</param>
		public static BorderStyle4 FromValue(byte input)
		{
			// This is the inverse of GetValue, so FromValue(x.GetValue()) == x for every defined
			// style. Codes above 9 throw.
			switch (input)
			{
				case 0: return BorderStyle4.None;
				case 1: return BorderStyle4.Hidden;
				case 2: return BorderStyle4.Dotted;
				case 3: return BorderStyle4.Dashed;
				case 4: return BorderStyle4.Solid;
				case 5: return BorderStyle4.Double;
				case 6: return BorderStyle4.Groove;
				case 7: return BorderStyle4.Ridge;
				case 8: return BorderStyle4.Inset;
				case 9: return BorderStyle4.Outset;
				default: throw new System.InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", input));
			}
		}
		#endregion

		#region fields
		/// <summary>
		/// A default-constructed BorderStyle4 holds 0 and therefore equals None.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly byte value;
		#endregion
	}
