/*
 * Turns raw mtext into formatted chunks and into plain text. DecodeText first normalizes the
 * string (code page segments, alternative control sequences, control characters), then
 * ParseFragments walks it once: it collects literal characters in a buffer, applies backslash and
 * tab codes to one mutable RenderSettings12 through SetMTextAttribute, and saves and restores that
 * object on braces with a stack. Each flush goes through GetMTextFormattedChunksFromString, which
 * splits the buffer into word and CJK chunks, clones the current settings for each and clears the
 * one-shot line-break, cached and source state on the shared settings. ToPlainText joins the
 * chunks' tags, fractions, line breaks and separators back into one string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using ZenviNor;

/// <summary>
/// Provides functionality of deserialization the mtext paragraph.
/// </summary>
internal static partial class MTextPlainConverter
{
	/// <summary>
	/// Extracts mtext shaped plain text from complex mtext syntax.
	/// </summary>
	/// <param name="text">Raw string with mtext syntax.</param>
	/// <returns>Mtext shaped parsed string.</returns>
	public static string ToPlainText(string text)
	{
		// The default code page skips the encoded-segment replacement, so only ProcessEncoding
		// runs, with control characters stripped.
		string text2 = DecodeText(text, CodePages.Default, false);
		RenderSettings12 options = new RenderSettings12();
		List<RenderSettings12> textFormattedChunks = ParseFragments(text2, options, evaluateFormatting: true);
		string text3 = string.Empty;
		foreach (RenderSettings12 item in textFormattedChunks)
		{
			if (!string.IsNullOrEmpty(item.GetTag()))
			{
				text3 += item.GetTag();
			}
			// A chunk with a source adds its numerator and denominator joined by a resource-string
			// separator.
			if (item.GetSource() != null)
			{
				text3 = text3 + item.GetSource().GetNumerator() + ResourceStrings2.GetString(-923309299) + item.GetSource().GetDenominator();
			}
			// IsDirty and IsCached are set by SetMTextAttribute and cleared after the first chunk
			// of a flush, so each such code adds one line break or separator here.
			if (item.GetIsDirty())
			{
				text3 += Environment.NewLine;
			}
			if (item.GetIsCached())
			{
				text3 += ResourceStrings2.GetString(-923334665);
			}
		}
		return text3;
	}

	/// <summary>
	/// Splits a paragraph into chunks, each a clone of the settings in force when its text was
	/// buffered. With evaluateFormatting false only the %% toggles are honoured and backslashes,
	/// tabs and braces stay as text.
	/// </summary>
	public static List<RenderSettings12> ParseFragments(string paragraph, RenderSettings12 options, bool evaluateFormatting)
	{
		// Holds copies of the settings taken at each '{'; the matching '}' restores the copy, so
		// formatting set inside braces ends with them.
		Stack<RenderSettings12> stack = new Stack<RenderSettings12>();
		List<RenderSettings12> list = new List<RenderSettings12>();
		string text = string.Empty;
		// Flushing an empty buffer still yields one chunk, so [0] is a clone of options that the
		// loop can mutate.
		RenderSettings12 mTextFormattingOptions = GetMTextFormattedChunksFromString(options, ref text)[0];
		for (int i = 0; i < paragraph.Length; i++)
		{
			char c = paragraph[i];
			// At the last index the lookahead is clamped to the character itself, so a trailing
			// backslash or '^' is not read as a code and the attribute lookup does not index past
			// the end.
			char c2 = paragraph[Math.Min(i + 1, paragraph.Length - 1)];
			if (c == '%' && c2 == '%')
			{
				char c3 = paragraph[Math.Min(i + 2, paragraph.Length - 1)];
				// Buffered text is flushed before a %%u or %%U toggle so it keeps the old hidden
				// state; the three characters still fall through and are appended to the buffer.
				if ((c3 == 'U' || c3 == 'u') && !string.IsNullOrEmpty(text))
				{
					list.AddRange(GetMTextFormattedChunksFromString(mTextFormattingOptions, ref text));
				}
				if (c3 == 'U' || c3 == 'u')
				{
					mTextFormattingOptions.SetIsHidden(!mTextFormattingOptions.GetIsHidden());
				}
			}
			if (evaluateFormatting)
			{
				// A backslash counts as a code only before one of these letters; any other
				// backslash is kept as text.
				bool flag = c == '\\' && new List<char> { 'L', 'l', 'P', 'H', 'W', 'F', 'f', 'C', 'c', 'p', 'A', 'S', 'T', 'O', 'o', 'Q', 'K' }.Contains(c2);
				if ((c == '^' && c2 == 'I') || c == '\t' || flag)
				{
					if (!string.IsNullOrEmpty(text))
					{
						list.AddRange(GetMTextFormattedChunksFromString(mTextFormattingOptions, ref text));
					}
					// num is the inclusive end of the attribute. For "\H2x;ab" at i=0 the ';' is
					// at 4, so the attribute is "\H2x;".
					int num = FindStartIndexOfFormattingAttribute(paragraph, i + 1, new char[4] { ';', '\\', '{', '}' });
					if (num >= 0)
					{
						// The buffer is empty here, so a chunk emitted for a true result carries
						// the new flag with no text of its own.
						if (SetMTextAttribute(mTextFormattingOptions, paragraph.Substring(i, num - i + 1)))
						{
							list.AddRange(GetMTextFormattedChunksFromString(mTextFormattingOptions, ref text));
						}
						i = num;
						continue;
					}
					// A negative end index stops parsing and the rest of the paragraph is
					// discarded.
					i = paragraph.Length;
					continue;
				}
				if (c == '{')
				{
					if (!string.IsNullOrEmpty(text))
					{
						list.AddRange(GetMTextFormattedChunksFromString(mTextFormattingOptions, ref text));
					}
					// The clone is the saved state; parsing keeps mutating the current object.
					stack.Push(mTextFormattingOptions.Clone());
					continue;
				}
				if (c == '}')
				{
					if (!string.IsNullOrEmpty(text))
					{
						list.AddRange(GetMTextFormattedChunksFromString(mTextFormattingOptions, ref text));
					}
					// An unmatched '}' is dropped without changing the settings.
					if (stack.Count <= 0)
					{
						continue;
					}
					mTextFormattingOptions = stack.Pop();
					continue;
				}
			}
			text += c.ToString();
		}
		// A trailing buffer of only whitespace is dropped instead of becoming a chunk.
		if (!string.IsNullOrEmpty(text) && text.Trim().Length > 0)
		{
			list.AddRange(GetMTextFormattedChunksFromString(mTextFormattingOptions, ref text));
		}
		return list;
	}

	private static int FindStartIndexOfFormattingAttribute(string text, int startIndex, char[] queryChars)
	{
		// A tab is a one-character attribute, so its own index is returned.
		if (text[startIndex - 1] == '\t')
		{
			return startIndex - 1;
		}
		// These letters make complete two-character codes with no argument.
		if (new List<char> { 'P', 'I', 'L', 'l', 'O', 'o', 'K' }.Contains(text[startIndex]))
		{
			return startIndex;
		}
		int num = text.Length - 1;
		for (int i = 0; i < queryChars.Length; i++)
		{
			// ';' belongs to the attribute, so its own index counts; for '\\', '{' and '}' the
			// index before is taken so the next code or brace is parsed on its own. Misses and 0
			// are skipped, and with no hit the attribute runs to the end. Example: "\C1\P" from
			// startIndex 1 finds '\\' at 3 and returns 2, giving "\C1".
			int num2 = text.IndexOf(queryChars[i], startIndex) - ((i == 0) ? 0 : 1);
			if (num2 > 0)
			{
				num = Math.Min(num, num2);
			}
		}
		return num;
	}

	/// <summary>
	/// Each CJK character becomes its own chunk; each non-CJK run is split on the two space
	/// separators, and every piece but the run's last gets a resource-string suffix, so "ab cd"
	/// gives "ab" plus suffix, then "cd".
	/// </summary>
	private static List<string> TrimIntoChunks(string text)
	{
		List<string> list = new List<string>();
		text = text.TrimEnd();
		char[] separator = new char[2] { ' ', '　' };
		for (int i = 0; i < text.Length; i++)
		{
			if (TextHelpers2.IsCjkChar(text[i]))
			{
				list.Add(text[i].ToString());
				continue;
			}
			int num = i;
			int num2 = 0;
			while (i < text.Length)
			{
				if (TextHelpers2.IsCjkChar(text[i]))
				{
					// Stepping back lets the outer loop's increment land on the CJK character,
					// which the next pass emits alone.
					i--;
					break;
				}
				num2++;
				i++;
			}
			string[] array = text.Substring(num, num2).Split(separator);
			for (int j = 0; j < array.Length; j++)
			{
				list.Add((j < array.Length - 1) ? (array[j] + ResourceStrings2.GetString(-923334665)) : array[j]);
			}
		}
		return list;
	}

	/// <summary>
	/// Empties the caller's buffer through ref and returns at least one chunk.
	/// </summary>
	private static List<RenderSettings12> GetMTextFormattedChunksFromString(RenderSettings12 options, ref string text)
	{
		List<RenderSettings12> list = new List<RenderSettings12>();
		string text2 = TextHelpers2.ReplaceSpecialSymbols(text.Replace(ResourceStrings2.GetString(-923305866), ResourceStrings2.GetString(-923319972)));
		text2 = TextHelpers2.RemoveMarkers(text2);
		if (options.GetLabel() != null && options.GetLabel().ToLower() == ResourceStrings2.GetString(-923305859))
		{
			text2 = TextHelpers2.FilterAllowedChars(text2);
		}
		bool flag = text2.EndsWith(ResourceStrings2.GetString(-923334665));
		text = string.Empty;
		List<string> list2;
		// Text containing Hebrew stays one chunk, without splitting.
		if (TextHelpers2.ContainsHebrew(text2))
		{
			list2 = new List<string> { text2 };
		}
		else
		{
			list2 = TrimIntoChunks(text2);
			// An empty split still yields one chunk, which ParseFragments relies on at its start;
			// a single chunk is replaced by the untrimmed text.
			if (list2.Count == 0)
			{
				list2.Add(text2);
			}
			else if (list2.Count == 1)
			{
				list2[0] = text2;
			}
			if (flag)
			{
				list2[list2.Count - 1] += ResourceStrings2.GetString(-923334665);
			}
		}
		for (int i = 0; i < list2.Count; i++)
		{
			RenderSettings12 mTextFormattedChunk = options.Clone();
			// IsSmooth marks the first chunk of a flush; IsTransparent marks each chunk followed
			// by another, and the last too when the text ended with the suffix.
			mTextFormattedChunk.SetIsSmooth(i == 0);
			mTextFormattedChunk.SetIsTransparent(i < list2.Count - 1 || flag);
			mTextFormattedChunk.SetTag(list2[i]);
			// Only the first chunk keeps the full text as description and the inherited opacity
			// and offsets; later chunks get them zeroed.
			if (i == 0)
			{
				mTextFormattedChunk.SetDescription(text2);
			}
			else
			{
				mTextFormattedChunk.SetOpacity(0f);
				mTextFormattedChunk.SetOffsetY(0f);
				mTextFormattedChunk.SetOffsetX(0f);
			}
			// These are cleared on the shared settings right after the first clone, so only that
			// chunk carries the line break, cached flag or source.
			options.SetIsDirty(false);
			options.SetIsCached(false);
			options.SetSource(null);
			list.Add(mTextFormattedChunk);
		}
		return list;
	}

	public static string DecodeText(string data, CodePages codepage, bool keepCurlyBraces)
	{
		if (codepage != CodePages.Default)
		{
			data = TextHelpers2.ReplaceEncodedSegments(data, CodePagesConvertHelper.GetCode(codepage));
		}
		data = ProcessEncoding(data, keepCurlyBraces);
		return data;
	}

	/// <summary>
	/// Matches on the first two characters. A true result tells ParseFragments to emit a chunk at
	/// once; only the IsDirty, IsCached and ChangeColor branches return true.
	/// </summary>
	private static bool SetMTextAttribute(RenderSettings12 mTextFormattingOptions, string attributeName)
	{
		string text = attributeName.Substring(0, Math.Min(attributeName.Length, 2));
		// RevertControlChars rewrites each alternative form to this same code, so all of them set
		// IsDirty.
		if (text == ResourceStrings2.GetString(-923305797))
		{
			mTextFormattingOptions.SetIsDirty(true);
			return true;
		}
		if (text == ResourceStrings2.GetString(-923305949))
		{
			mTextFormattingOptions.SetHeight(GetDoubleValue(attributeName, mTextFormattingOptions.GetHeight(), continueDecode: false));
			return false;
		}
		if (text == ResourceStrings2.GetString(-923320041) || text == ResourceStrings2.GetString(-923330448))
		{
			// Each occurrence takes the next sample stored by PerformStackedTextOffsets as
			// opacity, so samples are used in order.
			mTextFormattingOptions.SetIsCached(true);
			if (mTextFormattingOptions.GetSamples() != null && mTextFormattingOptions.GetSamples().Count > 0)
			{
				mTextFormattingOptions.SetOpacity(mTextFormattingOptions.GetSamples()[0]);
				mTextFormattingOptions.GetSamples().RemoveAt(0);
			}
			return true;
		}
		if (text == ResourceStrings2.GetString(-923305500))
		{
			ChangeColor(mTextFormattingOptions, attributeName);
			return true;
		}
		if (text == ResourceStrings2.GetString(-923305493))
		{
			mTextFormattingOptions.SetMinValue(GetDoubleValue(attributeName, mTextFormattingOptions.GetMinValue(), continueDecode: false));
			return false;
		}
		if (text == ResourceStrings2.GetString(-923305486))
		{
			// The argument is read in degrees and stored in radians.
			mTextFormattingOptions.SetMaxValue((float)GeometryUtils.DegreesToRadians(GetDoubleValue(attributeName, mTextFormattingOptions.GetMaxValue(), continueDecode: false)));
			return false;
		}
		if (text == ResourceStrings2.GetString(-923305479))
		{
			mTextFormattingOptions.SetIsEnabled(true);
			return false;
		}
		if (text == ResourceStrings2.GetString(-923305906))
		{
			mTextFormattingOptions.SetIsHidden(true);
			return false;
		}
		if (text == ResourceStrings2.GetString(-923305899))
		{
			mTextFormattingOptions.SetIsHidden(false);
			return false;
		}
		if (text == ResourceStrings2.GetString(-923305892))
		{
			mTextFormattingOptions.SetWidth(GetDoubleValue(attributeName, mTextFormattingOptions.GetWidth(), continueDecode: false));
			// For attributes with this prefix a negative width is made positive, so -0.8 becomes
			// 0.8.
			if (attributeName.StartsWith(ResourceStrings2.GetString(-923305536), StringComparison.InvariantCulture) && mTextFormattingOptions.GetWidth() < 0f)
			{
				mTextFormattingOptions.SetWidth(-1f * mTextFormattingOptions.GetWidth());
			}
			return false;
		}
		if (text == ResourceStrings2.GetString(-923305942) || text == ResourceStrings2.GetString(-923305935))
		{
			PerformFontStyle(mTextFormattingOptions, attributeName);
			return false;
		}
		if (text == ResourceStrings2.GetString(-923305928))
		{
			short result = 0;
			// A value that does not parse leaves the color index unchanged.
			if (short.TryParse(attributeName.Substring(2).Replace(ResourceStrings2.GetString(-923309886), string.Empty), out result))
			{
				mTextFormattingOptions.SetColorIndex(Convert.ToInt16(result));
			}
			return false;
		}
		if (text == ResourceStrings2.GetString(-923305969))
		{
			int result2 = 0;
			if (int.TryParse(attributeName.Substring(2).Replace(ResourceStrings2.GetString(-923309886), string.Empty), out result2))
			{
				mTextFormattingOptions.SetColorValue(Convert.ToInt32(result2));
			}
			return false;
		}
		if (text == ResourceStrings2.GetString(-923305962))
		{
			// Offsets run before the operation; both read the text up to the terminator and return
			// early without it.
			PerformStackedTextOffsets(mTextFormattingOptions, attributeName);
			PerformStackedTextOperation(mTextFormattingOptions, attributeName);
			return false;
		}
		if (text == ResourceStrings2.GetString(-923305955))
		{
			int result3 = 0;
			if (int.TryParse(attributeName.Substring(2).Replace(ResourceStrings2.GetString(-923309886), string.Empty), out result3))
			{
				mTextFormattingOptions.SetMode((StyleKind3)Convert.ToInt32(result3));
			}
			return false;
		}
		return false;
	}

	private static void PerformStackedTextOffsets(RenderSettings12 mTextFormattingOptions, string attributeName)
	{
		int num = attributeName.IndexOf(ResourceStrings2.GetString(-923309886), StringComparison.Ordinal);
		if (num == -1)
		{
			return;
		}
		string[] array = attributeName.Substring(2, num - 2).Split(new string[1] { ResourceStrings2.GetString(-923330500) }, StringSplitOptions.None);
		bool flag = false;
		// Width is read once, so scaling uses the width in force before this attribute.
		float width = mTextFormattingOptions.GetWidth();
		for (int i = 0; i < array.Length; i++)
		{
			string text = array[i];
			if (string.IsNullOrEmpty(text))
			{
				continue;
			}
			string text2 = text.Substring(0, 1);
			if (text2 == ResourceStrings2.GetString(-923305516))
			{
				mTextFormattingOptions.SetOffsetY(GetDoubleValue(text.Substring(1), mTextFormattingOptions.GetOffsetY(), continueDecode: true));
				// Y is scaled only after the scale prefix and when the attribute also holds the
				// X-offset and sample markers.
				if (flag && attributeName.Contains(ResourceStrings2.GetString(-923305508)) && attributeName.Contains(ResourceStrings2.GetString(-923305564)))
				{
					mTextFormattingOptions.SetOffsetY(mTextFormattingOptions.GetOffsetY() * width);
				}
			}
			else if (text2 == ResourceStrings2.GetString(-923305508))
			{
				mTextFormattingOptions.SetOffsetX(GetDoubleValue(text.Substring(1), mTextFormattingOptions.GetOffsetX(), continueDecode: true));
				if (flag)
				{
					mTextFormattingOptions.SetOffsetX(mTextFormattingOptions.GetOffsetX() * width);
				}
			}
			else if (text2 == ResourceStrings2.GetString(-923305564))
			{
				if (text.StartsWith(ResourceStrings2.GetString(-923305556)))
				{
					mTextFormattingOptions.SetOpacity(0f);
					continue;
				}
				mTextFormattingOptions.SetSamples(new List<float>());
				// Every part from this one on is read as a sample with its marker removed, 0 if
				// unparsable, then the method returns.
				for (int j = i; j < array.Length; j++)
				{
					float num2 = GetDoubleValue(array[j].Replace(ResourceStrings2.GetString(-923305564), string.Empty), 0f, continueDecode: true);
					if (flag)
					{
						num2 *= width;
					}
					mTextFormattingOptions.GetSamples().Add(num2);
				}
				return;
			}
			else if (text2 == ResourceStrings2.GetString(-923320733))
			{
				// The prefix turns on width scaling for later parts; it is stripped and i--
				// re-examines the same part by its next character.
				if (text.StartsWith(ResourceStrings2.GetString(-923305549)))
				{
					flag = true;
					array[i] = array[i].Remove(0, 1);
					i--;
				}
			}
		}
	}

	/// <summary>
	/// Each matching part overwrites the alignment, so the last match wins; unmatched parts change
	/// nothing.
	/// </summary>
	private static void PerformStackedTextOperation(RenderSettings12 mTextFormattingOptions, string attributeName)
	{
		int num = attributeName.IndexOf(ResourceStrings2.GetString(-923309886), StringComparison.Ordinal);
		if (num == -1)
		{
			return;
		}
		string[] array = attributeName.Substring(2, num - 2).Split(new string[1] { ResourceStrings2.GetString(-923330500) }, StringSplitOptions.None);
		foreach (string text in array)
		{
			if (text == ResourceStrings2.GetString(-923305542) || text == ResourceStrings2.GetString(-923305600))
			{
				mTextFormattingOptions.SetOwner(AlignmentKind2.None);
			}
			else if (text == ResourceStrings2.GetString(-923305577) || text == ResourceStrings2.GetString(-923305571))
			{
				mTextFormattingOptions.SetOwner(AlignmentKind2.Fraction);
			}
			else if (text == ResourceStrings2.GetString(-923305628) || text == ResourceStrings2.GetString(-923305622))
			{
				mTextFormattingOptions.SetOwner(AlignmentKind2.Diagonal);
			}
			else if (text == ResourceStrings2.GetString(-923305615) || text == ResourceStrings2.GetString(-923305657))
			{
				mTextFormattingOptions.SetOwner(AlignmentKind2.Tolerance);
			}
			else if (text == ResourceStrings2.GetString(-923305650) || text == ResourceStrings2.GetString(-923305644))
			{
				mTextFormattingOptions.SetOwner(AlignmentKind2.Center);
			}
			else if (text == ResourceStrings2.GetString(-923305637) || text == ResourceStrings2.GetString(-923305695))
			{
				mTextFormattingOptions.SetOwner(AlignmentKind2.Decimal);
			}
		}
	}

	private static float GetDoubleValue(string currentString, float prevValue, bool continueDecode)
	{
		bool flag = currentString.EndsWith(ResourceStrings2.GetString(-923305688));
		// The decimal separator comes from a resource string, independent of the current culture.
		NumberFormatInfo provider = new NumberFormatInfo
		{
			NumberDecimalSeparator = ResourceStrings2.GetString(-923333581)
		};
		float result;
		// Without continueDecode the two-character code is cut off, and so is a closing ';' or the
		// two-character suffix; with the suffix the result multiplies the previous value, for
		// example 2.5 times 2 gives 5.
		if (float.TryParse(continueDecode ? currentString : (flag ? currentString.Substring(2, currentString.Length - 4) : currentString.Substring(2).TrimEnd(';')), NumberStyles.Float, provider, out result))
		{
			if (!flag)
			{
				return result;
			}
			return prevValue * result;
		}
		// An unparsable value returns prevValue, so the setting stays unchanged.
		return prevValue;
	}

	private static void PerformFontStyle(RenderSettings12 mTextFormattingOptions, string text)
	{
		text = text.ToLower().TrimEnd(';').Replace(ResourceStrings2.GetString(-923314413), string.Empty);
		// The label runs from after the two-character code to the first separator, or to the end
		// without one.
		int num = ((text.IndexOf(ResourceStrings2.GetString(-923305665)) > 0) ? text.IndexOf(ResourceStrings2.GetString(-923305665)) : text.Length);
		mTextFormattingOptions.SetLabel(text.Substring(2, num - 2));
		// A leading marker character is removed from the label and sets IsVisible.
		if (mTextFormattingOptions.GetLabel().StartsWith(ResourceStrings2.GetString(-923329230)))
		{
			mTextFormattingOptions.SetLabel(mTextFormattingOptions.GetLabel().Remove(0, 1));
			mTextFormattingOptions.SetIsVisible(true);
		}
		mTextFormattingOptions.SetIsLocked(text.IndexOf(ResourceStrings2.GetString(-923305721)) > 0);
		mTextFormattingOptions.SetIsSelected(text.IndexOf(ResourceStrings2.GetString(-923305715)) > 0);
		mTextFormattingOptions.SetPriority((int)GetParameter(text, ResourceStrings2.GetString(-923305709), mTextFormattingOptions.GetPriority()));
		mTextFormattingOptions.SetDepth((int)GetParameter(text, ResourceStrings2.GetString(-923305702), mTextFormattingOptions.GetDepth()));
	}

	private static float GetParameter(string text, string paramName, float defaultValue)
	{
		// A name counts only past index 0; the value starts two characters later and runs to the
		// next separator or the end, so a name at 10 reads from 12. Convert.ToSingle throws
		// FormatException when that text is not a number.
		int num = text.IndexOf(paramName);
		if (num > 0)
		{
			num += 2;
			int num2 = text.IndexOf(ResourceStrings2.GetString(-923305665), num);
			if (num2 < 0)
			{
				num2 = text.Length;
			}
			return Convert.ToSingle(text.Substring(num, num2 - num), CultureInfo.InvariantCulture);
		}
		return defaultValue;
	}

	private static string ProcessEncoding(string text, bool keepCurlyBraces)
	{
		text = text.Replace(ResourceStrings2.GetString(-923305247), string.Empty);
		text = RevertControlChars(text);
		// keepCurlyBraces only decides whether control characters are stripped.
		if (!keepCurlyBraces)
		{
			text = RemoveWrongChars(text);
		}
		// The UTF-8 round trip leaves well-formed text unchanged and turns lone surrogates into
		// U+FFFD.
		byte[] bytes = Encoding.UTF8.GetBytes(text);
		text = Encoding.UTF8.GetString(bytes);
		// Bytes 195 and 162 form one two-byte UTF-8 character, so Remove(0, 1) drops exactly that
		// character before the resource string is prepended.
		if (bytes.Length > 1 && bytes[0] == 195 && bytes[1] == 162)
		{
			text = ResourceStrings2.GetString(-923310189) + text.Remove(0, 1);
		}
		return text;
	}

	private static string RevertControlChars(string text)
	{
		text = text.Replace(ResourceStrings2.GetString(-923318997), ResourceStrings2.GetString(-923305797));
		text = text.Replace(ResourceStrings2.GetString(-923305239), ResourceStrings2.GetString(-923305797));
		text = text.Replace(ResourceStrings2.GetString(-923318990), ResourceStrings2.GetString(-923305797));
		text = text.Replace(ResourceStrings2.GetString(-923330412), ResourceStrings2.GetString(-923305797));
		return text;
	}

	private static string RemoveWrongChars(string text)
	{
		StringBuilder stringBuilder = new StringBuilder();
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			// Tab is kept because ParseFragments treats it as an attribute.
			if (!char.IsControl(c) || c == '\t')
			{
				stringBuilder.Append(c);
			}
		}
		return stringBuilder.ToString();
	}
}
