/*
 * Represents a font format as a single byte, limited to six predefined values made by the private
 * constructor. Parallel switch tables map each value to a type name, display name, file extension,
 * CSS format string and MIME type. The static From methods go the other way: each normalises its
 * input string and compares it with one table's entry for every defined format, falling back to
 * Undefined. Equality, the operators and hashing all compare only the stored byte.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

internal struct FontFormat : IEquatable<FontFormat>, IFormatDescriptor
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte value;

	private FontFormat(byte value)
	{
		this.value = value;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly FontFormat undefined = new FontFormat(0);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly FontFormat woff = new FontFormat(1);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly FontFormat woff2 = new FontFormat(2);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly FontFormat trueType = new FontFormat(3);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly FontFormat embeddedOpenType = new FontFormat(4);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly FontFormat openType = new FontFormat(5);

	/// <summary>
	/// Undefined font format.
	/// </summary>
	public static FontFormat GetUndefined() => undefined;

	/// <summary>
	/// Gets the WOFF font format.
	/// </summary>
	public static FontFormat GetWoff() => woff;

	/// <summary>
	/// Gets the WOFF2 font format.
	/// </summary>
	public static FontFormat GetWoff2() => woff2;

	/// <summary>
	/// Gets the TrueType font format.
	/// </summary>
	public static FontFormat GetTrueType() => trueType;

	/// <summary>
	/// Gets the OpenType font format.
	/// </summary>
	public static FontFormat GetOpenType() => openType;

	/// <summary>
	/// Gets the Embedded OpenType font format.
	/// </summary>
	public static FontFormat GetEmbeddedOpenType() => embeddedOpenType;

	/// <summary>
	/// Gets a value indicating font type name.
	/// </summary>
	public string GetTypeName()
	{
		// Any byte outside 0 to 5 throws instead of returning a name, and every lookup below does
		// the same. These strings are the keys FromName compares against.
		switch (value)
		{
			default:
				throw new InvalidEnumArgumentException();

			case 0:
				return "undefined";
			case 1:
				return "woff";
			case 2:
				return "woff2";
			case 3:
				return "truetype";
			case 4:
				return "embedded-opentype";
			case 5:
				return "opentype";
		}
	}

	/// <summary>
	/// Gets a value indicating font format name.
	/// </summary>
	public string Name
	{
		get
		{
			// Display names are upper-case abbreviations that FromName does not accept, so "TTF"
			// parses as Undefined.
			switch (value)
			{
				default:
					throw new InvalidEnumArgumentException();

				case 0:
					return "Undefined";
				case 1:
					return "WOFF";
				case 2:
					return "WOFF2";
				case 3:
					return "TTF";
				case 4:
					return "EOT";
				case 5:
					return "OTF";
			}
		}
	}

	/// <summary>
	/// Gets a value indicating font format extension (file suffix).
	/// </summary>
	public string FileExtension
	{
		get
		{
			// Extensions carry no leading dot, and FromFileName strips leading dots from its input
			// before comparing with these.
			switch (value)
			{
				default:
					throw new InvalidEnumArgumentException();

				case 0:
					return "undefined";
				case 1:
					return "woff";
				case 2:
					return "woff2";
				case 3:
					return "ttf";
				case 4:
					return "eot";
				case 5:
					return "otf";
			}
		}
	}

	/// <summary>
	/// Gets a value indicating CSS 'format' string.
	/// </summary>
	public string GetCssFormat()
	{
		// The CSS string for Embedded OpenType is the type name "embedded-opentype", not "eot".
		// FromName only matches type names, so each CSS string passed to it round-trips.
		switch (value)
		{
			default:
				throw new InvalidEnumArgumentException();

			case 0:
				return "undefined";
			case 1:
				return "woff";
			case 2:
				return "woff2";
			case 3:
				return "truetype";
			case 4:
				return "embedded-opentype";
			case 5:
				return "opentype";
		}
	}

	/// <summary>
	/// Gets a value indicating MIME code.
	/// </summary>
	public string MimeCode
	{
		get
		{
			// These are the exact strings FromMimeCode matches after trimming and lowercasing.
			// TrueType uses the sfnt type, and the last two formats use vnd. vendor types.
			switch (value)
			{
				default:
					throw new InvalidEnumArgumentException();

				case 0:
					return "undefined";
				case 1:
					return "application/font-woff";
				case 2:
					return "application/font-woff2";
				case 3:
					return "application/font-sfnt";
				case 4:
					return "application/vnd.ms-fontobject";
				case 5:
					return "application/vnd.ms-opentype";
			}
		}
	}

	public static FontFormat FromName(string name)
	{
		if (name == null)
		{
			throw new ArgumentNullException("name");
		}

		// The string is lowercased, trimmed of whitespace and stripped of surrounding single or
		// double quotes, then trimmed again for spaces left inside the quotes, so " ' WOFF2 ' "
		// becomes "woff2" and returns Woff2.
		string normalized = name.ToLowerInvariant().Trim().Trim(new char[] { '\'', '"' }).Trim();

		if (normalized.Equals(GetWoff().GetTypeName()))
		{
			return GetWoff();
		}

		if (normalized.Equals(GetWoff2().GetTypeName()))
		{
			return GetWoff2();
		}

		if (normalized.Equals(GetTrueType().GetTypeName()))
		{
			return GetTrueType();
		}

		if (normalized.Equals(GetEmbeddedOpenType().GetTypeName()))
		{
			return GetEmbeddedOpenType();
		}

		if (normalized.Equals(GetOpenType().GetTypeName()))
		{
			return GetOpenType();
		}

		// Unrecognised names return Undefined instead of throwing, and "undefined" itself lands
		// here too. Only a null name throws.
		return GetUndefined();
	}

	public static FontFormat FromFileName(string filename)
	{
		if (filename == null)
		{
			throw new ArgumentNullException("filename");
		}

		string extension = Path.GetExtension(filename);
		// Path.GetExtension gives an empty string when there is no extension, so a bare "TTF" is
		// treated as the extension itself. "fonts/Roboto.WOFF2" gives ".WOFF2", which becomes
		// "woff2".
		if (extension == string.Empty)
		{
			extension = filename;
		}

		extension = extension.TrimStart(new char[] { '.' }).ToLowerInvariant().Trim();

		// Matches are exact, so testing woff before woff2 cannot catch a woff2 extension.
		if (extension.Equals(GetWoff().FileExtension))
		{
			return GetWoff();
		}

		if (extension.Equals(GetWoff2().FileExtension))
		{
			return GetWoff2();
		}

		if (extension.Equals(GetTrueType().FileExtension))
		{
			return GetTrueType();
		}

		if (extension.Equals(GetEmbeddedOpenType().FileExtension))
		{
			return GetEmbeddedOpenType();
		}

		if (extension.Equals(GetOpenType().FileExtension))
		{
			return GetOpenType();
		}

		return GetUndefined();
	}

	public static FontFormat FromMimeCode(string mimeCode)
	{
		if (mimeCode == null)
		{
			throw new ArgumentNullException("mimeCode");
		}

		mimeCode = mimeCode.Trim().ToLowerInvariant();

		// No parameter suffix such as a charset is removed, so the whole trimmed string must equal
		// a MimeCode value.
		if (mimeCode.Equals(GetWoff().MimeCode))
		{
			return GetWoff();
		}

		if (mimeCode.Equals(GetWoff2().MimeCode))
		{
			return GetWoff2();
		}

		if (mimeCode.Equals(GetTrueType().MimeCode))
		{
			return GetTrueType();
		}

		if (mimeCode.Equals(GetEmbeddedOpenType().MimeCode))
		{
			return GetEmbeddedOpenType();
		}

		if (mimeCode.Equals(GetOpenType().MimeCode))
		{
			return GetOpenType();
		}

		return GetUndefined();
	}

	public static FontFormat FirstDefined(FontFormat[] fonts)
	{
		// A null or empty array throws, and an array holding only Undefined entries returns
		// Undefined. For {Undefined, TrueType, Woff} the loop returns TrueType.
		if (CollectionExtensions.IsNullOrEmpty(fonts))
		{
			throw new ArgumentException("Should be at least one value", "fonts");
		}

		foreach (FontFormat font in fonts)
		{
			if (font != GetUndefined())
			{
				return font;
			}
		}

		return GetUndefined();
	}

	private static bool AreEqual(FontFormat left, FontFormat right)
	{
		return left.value == right.value;
	}

	public bool Equals(FontFormat other)
	{
		return AreEqual(this, other);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}

		// A boxed FontFormat compares by its byte, and an object of any other type gives false.
		return obj is FontFormat other && AreEqual(this, other);
	}

	public static bool operator ==(FontFormat left, FontFormat right)
	{
		return AreEqual(left, right);
	}

	public static bool operator !=(FontFormat left, FontFormat right)
	{
		return !AreEqual(left, right);
	}

	public override int GetHashCode()
	{
		// Hashing the same byte that equality compares makes equal values hash equally.
		return value.GetHashCode();
	}
}
