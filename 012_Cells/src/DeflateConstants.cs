/*
 * Shared numeric limits for Deflate-style Huffman codes, plus a UTC Unix epoch and a text
 * encoding.
 */
using System;
using System.Text;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

internal static class DeflateConstants
{
	internal static readonly int MaxCodeBits = 15;
	internal static readonly int CodeLengthCodeCount = 19;
	internal static readonly int DistanceCodeCount = 30;
	internal static readonly int LiteralCount = 0x100;
	internal static readonly int LengthCodeCount = 29;
	/// <summary>
	/// The literal/length alphabet holds 256 literals, one end code and 29 length codes: 256 + 1 +
	/// 29 = 286.
	/// </summary>
	internal static readonly int LiteralLengthCodeCount = LiteralCount + 1 + LengthCodeCount;
	internal static readonly int MaxCodeLengthBits = 7;
	/// <summary>
	/// Code-length symbols 16 to 18 repeat the previous length or a run of zeros instead of giving
	/// a length directly.
	/// </summary>
	internal static readonly int RepeatPreviousCode = 16;
	internal static readonly int RepeatZeroShortCode = 17;
	internal static readonly int RepeatZeroLongCode = 18;
	internal static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	internal static readonly Encoding TextEncoding = Encoding.GetEncoding(StringPool.Lookup(-188244288));
}
