/*
 * Wraps font data that passes an OpenType header check, taken either from a base64 string or from
 * a caller's stream. Both constructors read the first 160 bytes and throw
 * InvalidFontFormatException when IsOpenTypeHeader rejects them; the font name is the given name
 * without its directory or extension. The static IsOpenTypeStream and IsOpenTypeBase64 apply the
 * same check without building an object, and the stream-based checks put the stream position back
 * afterwards.
 */
using System;
using System.Diagnostics;
using System.IO;
using GalnoRas.Viewer.Exceptions;

internal sealed class FontResourceBase3 : FontResourceBase2
{
	/// <summary>
	/// The decoded bytes are kept in an internal MemoryStream and the original base64 text is
	/// cached; when the check fails, that stream is disposed before throwing.
	/// </summary>
	public FontResourceBase3(string a, string b) : base(true)
	{
		if (TextDirectionHelper.IsWhiteSpaceOnly(a))
		{
			throw new ArgumentException("Name cannot be empty", "name");
		}
		if (TextDirectionHelper.IsWhiteSpaceOnly(b))
		{
			throw new ArgumentException("String with base64-encoded content cannot be null, empty or whitespaces");
		}
		this.contentStream = new MemoryStream();
		Base64DataUri.WriteBase64ToStream(b, this.contentStream, true);
		BufferedStreamReader2 reader = new BufferedStreamReader2(this.contentStream, 160);
		if (!FontResourceBase3.IsOpenTypeHeader(reader.ReadBytes(160)))
		{
			this.contentStream.Dispose();
			throw new InvalidFontFormatException("Base64-encoded string is not a OTF font");
		}
		this.fontName = Path.GetFileNameWithoutExtension(a);
		this.cachedContent = b;
		// Rewound because the header read advanced the stream.
		this.contentStream.Position = 0L;
		this.startPosition = 0L;
	}

	/// <summary>
	/// The caller's stream is kept rather than copied, and reading starts at its current position,
	/// which is saved in startPosition and restored after the header read.
	/// </summary>
	public FontResourceBase3(string a, Stream b, bool c) : base(!c)
	{
		if (TextDirectionHelper.IsWhiteSpaceOnly(a))
		{
			throw new ArgumentException("Name cannot be empty", "name");
		}
		StreamGuard.ValidateReadableStream(b, true);
		this.startPosition = b.Position;
		BufferedStreamReader2 reader = new BufferedStreamReader2(b, 160);
		byte[] array = reader.ReadBytes(160);
		b.Position = this.startPosition;
		if (!FontResourceBase3.IsOpenTypeHeader(array))
		{
			throw new InvalidFontFormatException("Binary content is not a OTF font");
		}
		this.fontName = Path.GetFileNameWithoutExtension(a);
		this.contentStream = b;
	}

	public override FontFormat GetFileInfo()
	{
		return FontResourceBase3.openTypeFormat;
	}

	public static bool IsOpenTypeStream(Stream a)
	{
		StreamGuard.ValidateReadableStream(a, true);
		long position = a.Position;
		BufferedStreamReader2 reader = new BufferedStreamReader2(a, 160);
		byte[] array = reader.ReadBytes(160);
		a.Position = position;
		return FontResourceBase3.IsOpenTypeHeader(array);
	}

	public static bool IsOpenTypeBase64(string a)
	{
		string text = a;
		if (string.IsNullOrEmpty(text))
		{
			throw new ArgumentException("String with base64-encoded content cannot be null, empty or whitespaces");
		}
		// The whole string is decoded, so invalid base64 makes Convert.FromBase64String throw
		// FormatException.
		return FontResourceBase3.IsOpenTypeHeader(Convert.FromBase64String(a));
	}

	private static bool IsOpenTypeHeader(byte[] a)
	{
		// Bytes 12 to 15 are inspected below, so fewer than 16 bytes fails outright.
		if (a == null || a.Length < 16)
		{
			return false;
		}
		if (a[0] != 79 || a[1] != 84 || a[2] != 84)
		{
			return false;
		}
		if (a[3] != 79)
		{
			return false;
		}
		byte b = a[12];
		byte b2 = a[13];
		byte b3 = a[14];
		byte b4 = a[15];
		// Each of bytes 12 to 15 must lie in 32..126 before they are read as four characters.
		if (!FloatMath.IsInRange(b, 32, 126))
		{
			return false;
		}
		if (!FloatMath.IsInRange(b2, 32, 126) || !FloatMath.IsInRange(b3, 32, 126) || !FloatMath.IsInRange(b4, 32, 126))
		{
			return false;
		}
		string text = new string(new char[]
		{
			(char)a[12],
			(char)a[13],
			(char)a[14],
			(char)a[15]
		});
		// A match against "CFF ", ignoring case, accepts the header at once; otherwise the two tag
		// searches below decide.
		if (text.Equals("CFF ", StringComparison.OrdinalIgnoreCase))
		{
			return true;
		}
		// num is the first tag's position from index 12; the second tag is searched from just past
		// it, so the comparison with num rejects a negative not-found result.
		int num = FloatMath.IndexOf(a, new byte[] { 79, 83, 47, 50 }, 12);
		return num >= 0 && FloatMath.IndexOf(a, new byte[] { 99, 109, 97, 112 }, num + 4) > num;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly FontFormat openTypeFormat = FontFormat.GetOpenType();
}
