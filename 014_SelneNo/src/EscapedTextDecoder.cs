/*
 * Decodes raw bytes to text with the first non-zero code page among up to three candidates, then
 * expands two kinds of escape. The first is a marker followed by four hex digits that give a
 * UTF-16 code unit. The second is another marker followed by a charset digit from 1 to 5 and four
 * hex digits that give a two-byte code in that charset. UnescapeText repeats both passes until a
 * pass decodes nothing, so escapes formed by an earlier expansion are decoded too.
 */
using System;
using System.Globalization;
using System.Text;

[Label]
internal static class EscapedTextDecoder {	public static String DecodeText(Byte[] a, CodePage2 b, CodePage2 c, CharsetId g, Boolean l) {
		// Supplies CodePage2.Default as the middle candidate.
		return EscapedTextDecoder.DecodeText(a, b, CodePage2.Default, c, g, l);
	}

	public static String DecodeText(Byte[] a, CodePage2 b, CodePage2 c, CodePage2 g, CharsetId l, Boolean n) {
		// The candidates are tried in the order g, then c, then b, and 0 means unset. Bytes that
		// cannot be decoded become the replacement string instead of throwing.
		CodePage2 encodingName = g;
		bool flag = (int)encodingName == 0;
		if (flag) {
			encodingName = c;
		}
		bool flag2 = (int)encodingName == 0;
		if (flag2) {
			encodingName = b;
		}
		return EscapedTextDecoder.UnescapeText(Encoding.GetEncoding(CodePageHelper.GetCodePage(encodingName), new EncoderReplacementFallback(StringTable.GetString(1522677975)), new DecoderReplacementFallback(StringTable.GetString(1522677975))).GetString(a), l, n);
	}

	public static Encoding GetEncoding(CodePage2 a, CodePage2 b, CodePage2 c, CharsetId g) {
		CodePage2 encodingName = c;
		bool flag = (int)encodingName == 0;
		if (flag) {
			encodingName = b;
		}
		bool flag2 = (int)encodingName == 0;
		if (flag2) {
			encodingName = a;
		}
		return Encoding.GetEncoding(CodePageHelper.GetCodePage(encodingName), new EncoderReplacementFallback(StringTable.GetString(1522677975)), new DecoderReplacementFallback(StringTable.GetString(1522677975)));
	}

	public static String UnescapeText(String a, CharsetId b, Boolean c) {
		String text = a;
		bool flag3 = false;
		int num = 0;
		int num2 = num;
		StringBuilder stringBuilder = new StringBuilder();
		while (true) {
			num = text.IndexOf(StringTable.GetString(1522975726), num, StringComparison.OrdinalIgnoreCase);
			bool flag4 = num < 0;
			if (flag4) {
				StringBuilderExtensions.AppendFrom(stringBuilder, text, num2);
				break;
			}
			// Without the c flag, a marker counts only when a backslash precedes it; any other
			// match is stepped over one character at a time.
			bool flag5 = (num > 0 && text[num - 1] == '\\') || c;
			if (!flag5) {
				num++;
				continue;
			}
			int num3 = 0;
			// A preceding backslash is consumed as part of the escape, so the escape starts one
			// character earlier and is seven characters long instead of six.
			bool flag6 = num > 0 && text[num - 1] == '\\';
			if (flag6) {
				num3 = 1;
				num--;
			}
			// If too few characters are left for a complete escape, the rest of the text is copied
			// unchanged and the pass ends.
			bool flag7 = text.Length < num + 6 + num3;
			if (flag7) {
				StringBuilderExtensions.AppendFrom(stringBuilder, text, num2);
				break;
			}
			stringBuilder.Append(text, num2, num - num2);
			ushort num4;
			// The four hex digits follow the two marker characters, so 0041 appends 'A'. If they
			// do not parse, num2 stays at the escape start and the escape text is later copied
			// verbatim.
			bool flag8 = ushort.TryParse(text.Substring(num + 2 + num3, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out num4);
			if (flag8) {
				stringBuilder.Append(((char)num4).ToString());
				flag3 = true;
				num2 = num + 6 + num3;
			} else {
				num2 = num;
			}
			num += 2 + num3;
		}
		text = stringBuilder.ToString();
		num = (num2 = 0);
		stringBuilder = new StringBuilder();
		while (true) {
			num = text.IndexOf(StringTable.GetString(1522677982), num, StringComparison.OrdinalIgnoreCase);
			bool flag9 = num < 0;
			if (flag9) {
				StringBuilderExtensions.AppendFrom(stringBuilder, text, num2);
				break;
			}
			bool flag10 = (num > 0 && text[num - 1] == '\\') || c;
			if (!flag10) {
				num++;
				continue;
			}
			int num5 = 0;
			bool flag11 = num > 0 && text[num - 1] == '\\';
			if (flag11) {
				num5 = 1;
				num--;
			}
			// Second-pass escapes take seven characters, or eight with a backslash: the marker,
			// the charset digit and four hex digits.
			bool flag12 = text.Length < num + 7 + num5;
			if (flag12) {
				StringBuilderExtensions.AppendFrom(stringBuilder, text, num2);
				break;
			}
			stringBuilder.Append(text, num2, num - num2);
			string text2 = text.Substring(num + 2 + num5, 1);
			bool flag13 = false;
			ushort num6;
			bool flag14 = ushort.TryParse(text2, out num6) && num6 >= 1 && num6 <= 5;
			if (flag14) {
				CodePage2 encodingName;
				// The digit chooses the charset only when b is 0; a non-zero b overrides it.
				if ((int)b == 0) {
					encodingName = CharsetMapper.FromCharsetName(text2);
				} else {
					encodingName = CharsetMapper.FromCharsetId(b);
				}
				ushort num7;
				bool flag17 = ushort.TryParse(text.Substring(num + 3 + num5, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out num7);
				if (flag17) {
					// Reverses BitConverter's byte order so that on little-endian platforms the
					// high byte comes first: 8140 yields the bytes 81 40, which are decoded as one
					// two-byte character.
					byte[] bytes = BitConverter.GetBytes(num7);
					byte[] array2 = new byte[bytes.Length];
					int num8;
					for (num8 = 0; num8 < bytes.Length; num8++) {
						array2[num8] = bytes[bytes.Length - 1 - num8];
					}
					stringBuilder.Append(Encoding.GetEncoding(CodePageHelper.GetCodePage(encodingName)).GetString(array2));
					flag3 = true;
					flag13 = true;
				}
			}
			bool flag21 = !flag13;
			if (flag21) {
				num2 = num;
			} else {
				num2 = num + 7 + num5;
			}
			num += 2 + num5;
		}
		text = stringBuilder.ToString();
		bool flag22 = flag3;
		// The method runs again after any successful decode and stops once a whole pass changes
		// nothing.
		if (flag22) {
			return EscapedTextDecoder.UnescapeText(text, b, c);
		}
		return text;
	}
}
