/*
 * Holds static helpers for reading spreadsheet input. DetectFormat picks a FileFormat from a
 * stream and a file name. Streams under 8 bytes go by extension alone. Longer ones go by their
 * first eight bytes, with DetectFormatBySignature handling text-like content and the extension
 * refining or backing up the result. Other members count bits, test formula text for reference
 * syntax, check indexes against MaxRowIndex and MaxColumnIndex, and build sheet names that no
 * sheet in a Workbook3 uses yet.
 */
using System;
using System.IO;
using System.Collections;
using System.Text;
using System.Runtime;


sealed class FormatUtilities
{
	/// <summary>
	/// These are inclusive zero-based limits, so rows 0 through 1048575 and columns 0 through 16383
	/// pass every check below; both values are also passed to bbyy.
	/// </summary>
	const int MaxRowIndex = 1048575;
	const int MaxColumnIndex = 16383;

	static ParserContext sharedInstance = null;
	/// <summary>
	/// The instance is created on the first call and the same one is returned to every later
	/// caller.
	/// </summary>
	internal static ParserContext GetSharedInstance()
	{
		if (sharedInstance == null)
		{
			sharedInstance = new ParserContext();
		}
		return sharedInstance;
	}

	/// <summary>
	/// Counts the bits that are set in 32 bit integer.
	/// </summary>
	internal static int CountSetBits(int bits)
	{
		int num = 0;
		// The sign bit is counted here and cleared so the loop works on a non-negative value.
		// Example: -1 gives 1 here plus 31 from the loop, 32 in all.
		if (bits < 0)
		{
			num = 1;
			bits &= 0x7fffffff;
		}
		while (bits != 0)
		{
			// Each pass clears the lowest set bit, so the loop runs once per set bit: 12 (binary
			// 1100) becomes 8, then 0, giving 2.
			bits &= (bits - 1);
			num++;
		}
		return num;
	}

	/// <summary>
	/// Counts bits that are set in a 16 bit short value.
	/// </summary>
	internal static int CountShortBits(short bits)
	{
		// The mask drops the sign extension of a negative short, so -1 counts as 16 set bits
		// rather than the 32 of its int form.
		int num = bits & 0xffff;
		int num2 = 0;
		while (num != 0)
		{
			num &= (num - 1);
			num2++;
		}
		return num2;
	}

	#region == DETECTING FILE TYPE ==
	/// <summary>
	/// Sets c true when the format counts as recognized. Sets d to the low 16 bits of the first
	/// eight bytes, read little-endian by BinaryReader, or to 0 for short streams; bytes 0x09 0x08
	/// give d = 0x0809. b must support Length and Seek.
	/// </summary>
	internal static FileFormat DetectFormat(string a, Stream b, out bool c, out Int32 d)
	{
		// Xlsx is the default, so an unmatched or missing extension on a short stream returns Xlsx
		// with c still false.
		FileFormat result = FileFormat.Xlsx;
		c = false;
		if (b.Length < 8)
		{
			// Streams shorter than 8 bytes are recognized by their extension only.
			d = 0;
			string extension = Path.GetExtension(a);
			if (extension != null)
			{
				string extensionLower = extension.ToLower();
				if (extensionLower == StringPool.Lookup(-187823055))
				{
					c = true;
					result = FileFormat.Excel97To2003;
				}
				else if (extensionLower == StringPool.Lookup(-187822924)
						|| extensionLower == StringPool.Lookup(-187822944)
						|| extensionLower == StringPool.Lookup(-187822920)
						|| extensionLower == StringPool.Lookup(-187822964)
						|| extensionLower == StringPool.Lookup(-187822176))
				{
					c = true;
					result = FileFormat.Xlsx;
				}
				else if (extensionLower == StringPool.Lookup(-187721571))
				{
					c = true;
					result = FileFormat.SpreadsheetML;
				}
				else if (extensionLower == StringPool.Lookup(-187822884))
				{
					c = true;
					result = FileFormat.Xlsb;
				}
				else if (extensionLower == StringPool.Lookup(-187822901))
				{
					c = true;
					result = FileFormat.TabDelimited;
				}
				else if (extensionLower == StringPool.Lookup(-187812763))
				{
					c = true;
					result = FileFormat.Csv;
				}
				else if (extensionLower == StringPool.Lookup(-187823085)
						|| extensionLower == StringPool.Lookup(-187822189))
				{
					c = true;
					result = FileFormat.Ods;
				}
				else if (extensionLower == StringPool.Lookup(-187815463)
						|| extensionLower == StringPool.Lookup(-187823089))
				{
					c = true;
					result = FileFormat.Html;
				}
				else if (extensionLower == StringPool.Lookup(-187822149)
						|| extensionLower == StringPool.Lookup(-187822251))
				{
					c = true;
					result = FileFormat.MHtml;
				}
				else if (extensionLower == StringPool.Lookup(-187822504))
				{
					result = FileFormat.Numbers;
				}
			}
			return result;
		}
		BinaryReader binaryReader = new BinaryReader(b);
		Int64 magicCookie = binaryReader.ReadInt64();
		d = (int)(magicCookie & 0xFFFF);
		//Seek back.
		b.Seek(-8, SeekOrigin.Current);
		if (magicCookie == -2226271756974174256L)
		{
			c = true;
			result = FileFormat.Excel97To2003;
		}
		else if ((magicCookie & 0xFFFFFFFF) == 0x04034B50)
		{
			// Only the low four bytes decide this branch, and the extension then chooses among the
			// formats that share them. An unlisted extension gives Unknown while c stays true, so
			// the extension fallback below is skipped.
			c = true;
			result = FileFormat.Xlsx;
			if (a != null)
			{
				string extension = Path.GetExtension(a);
				if (extension != null)
				{
					string extensionLower = extension.ToLower();
					if (extensionLower == StringPool.Lookup(-187822924)
							|| extensionLower == StringPool.Lookup(-187822944)
							|| extensionLower == StringPool.Lookup(-187822920)
							|| extensionLower == StringPool.Lookup(-187822964)
							|| extensionLower == StringPool.Lookup(-187822176))
					{
						result = FileFormat.Xlsx;
					}
					else if (extensionLower == StringPool.Lookup(-187822884))
					{
						result = FileFormat.Xlsb;
					}
					else if (extensionLower == StringPool.Lookup(-187822189)
							|| extensionLower == StringPool.Lookup(-187823085)
							|| extensionLower == StringPool.Lookup(-187822876))
					{
						result = FileFormat.Ods;
					}
					else if (extensionLower == StringPool.Lookup(-187822504))
					{
						result = FileFormat.Numbers;
					}
					else
					{
						result = FileFormat.Unknown;
					}
				}
			}
		}
		else
		{
			// Only codes 5, 2, 3 and 4 are mapped here. Any other code leaves c false, so the
			// extension checks below decide, or else the Xlsx default is returned.
			switch (DetectFormatBySignature(b, binaryReader, magicCookie))
			{
				case 5:
					{
						c = true;
						result = FileFormat.SpreadsheetML;
						break;
					}

				case 2:
					{
						c = true;
						result = FileFormat.Html;
						break;
					}

				case 3:
					{
						c = true;
						result = FileFormat.MHtml;
						break;
					}

				case 4:
					{
						c = true;
						result = FileFormat.FlatOds;
						break;
					}
			}
		}

		// This is reached only for streams of 8 bytes or more that nothing above recognized; each
		// matching extension returns at once with c true.
		if (c == false)
		{
			if (a != null)
			{
				String extension = Path.GetExtension(a);
				if (extension != null)
				{
					String extensionLower = extension.ToLower();
					if (extensionLower == StringPool.Lookup(-187822871))
					{
						c = true;
						return FileFormat.FlatOds;
					}
					if (extensionLower == StringPool.Lookup(-187823089)
							|| extensionLower == StringPool.Lookup(-187815463))
					{
						c = true;
						return FileFormat.Html;
					}
					if (extensionLower == StringPool.Lookup(-187812763))
					{
						c = true;
						return FileFormat.Csv;
					}
					if (extensionLower == StringPool.Lookup(-187822901))
					{
						c = true;
						return FileFormat.TabDelimited;
					}
					if (extensionLower == StringPool.Lookup(-187822251)
							|| extensionLower == StringPool.Lookup(-187822149))
					{
						c = true;
						return FileFormat.MHtml;
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Returns an int code for text-like content, with -1 for no match. The stream enters
	/// positioned at the first of the eight bytes. Bytes are examined from the low end: each
	/// skipped byte is shifted out of magicCookie and the stream is advanced by the same count,
	/// keeping the reader at the first unexamined byte. Most branches rewind before returning; the
	/// 0x7B, 0x5B and 0x2d2d2d branches do not.
	/// </summary>
	internal static int DetectFormatBySignature(Stream baseStream, BinaryReader binaryReader, Int64 magicCookie)
	{
		bool bUnicode = false;
		int nLen = 0;

		// nLen, the offset the tag parsing below restarts from, becomes 3 only when this prefix
		// appears twice in a row.
		if ((magicCookie & 0x00FFFFFF) == 0x00BFBBEF)
		{
			baseStream.Seek(3, SeekOrigin.Current);
			magicCookie = magicCookie >> 24;
			if ((magicCookie & 0x00FFFFFF) == 0x00BFBBEF)
			{
				baseStream.Seek(3, SeekOrigin.Current);
				magicCookie = magicCookie >> 24;
				nLen = 3;
			}
		}
		else if ((magicCookie & 0x0000FFFF) == 0x0000FEFF || (magicCookie & 0x0000FFFF) == 0x0000FFFE)
		{
			// UTF-16 byte order mark, skipping it.
			binaryReader = new BinaryReader(baseStream, Encoding.Unicode);
			baseStream.Seek(2, SeekOrigin.Current);
			bUnicode = true;
			magicCookie = magicCookie >> 16;
		}

		// When all eight bytes match this pattern they are skipped whole. The next eight are read
		// and then stepped back, so they stay unconsumed.
		if (magicCookie == 0x0A0D0A0D0A0D0A0DL)
		{
			baseStream.Seek(8, SeekOrigin.Current);
			magicCookie = binaryReader.ReadInt64();
			baseStream.Seek(-8, SeekOrigin.Current);
		}

		// Skip leading line breaks and tabs.
		while ((magicCookie & 0x000000FF) == 0x0A || (magicCookie & 0x000000FF) == 0x0D || (magicCookie & 0x000000FF) == 0x09)
		{
			magicCookie = magicCookie >> 8;
			baseStream.Seek(1, SeekOrigin.Current);
		}

		if ((magicCookie & 0x000000FF) == 0x3C) //Tag is found. Possibly HTML.
		{
			// The five characters start at the tag byte itself, because the stream was advanced
			// only past skipped bytes; they are matched by length, then by their third character.
			string tagStr = NameHelper.amkg(binaryReader, 5, bUnicode).ToLower();
			if (tagStr != null)
			{
				switch (tagStr.Length)
				{
					case 4:
						{
							if (tagStr == StringPool.Lookup(-187837027))
							{
								baseStream.Seek(0, SeekOrigin.Begin);
								return 7;
							}

							break;
						}

					case 5:
						{
							switch (tagStr[2])
							{
								case ('t'):
									{
										if (tagStr == StringPool.Lookup(-187787590) || tagStr == StringPool.Lookup(-187836971))
										{
											baseStream.Seek(0, SeekOrigin.Begin);
											return 2;
										}

										break;
									}

								case ('a'):
									{
										if (tagStr == StringPool.Lookup(-187836967))
										{
											baseStream.Seek(0, SeekOrigin.Begin);
											return 2;
										}

										break;
									}

								case ('i'):
									{
										if (tagStr == StringPool.Lookup(-187850138) || tagStr == StringPool.Lookup(-187837011))
										{
											baseStream.Seek(0, SeekOrigin.Begin);
											return 2;
										}

										break;
									}

								case ('c'):
									{
										if (tagStr == StringPool.Lookup(-187837007))
										{
											baseStream.Seek(0, SeekOrigin.Begin);
											return 2;
										}

										break;
									}

								case ('e'):
									{
										if (tagStr == StringPool.Lookup(-187837051))
										{
											baseStream.Seek(0, SeekOrigin.Begin);
											return 2;
										}

										break;
									}

								case ('d'):
									{
										if (tagStr == StringPool.Lookup(-187837047))
										{
											// This tag needs nine more characters. The stream is
											// rewound in both cases, and the combined text alone
											// decides between 2 and -1.
											tagStr += NameHelper.amkg(binaryReader, 9, bUnicode).ToLower();
											baseStream.Seek(0, SeekOrigin.Begin);
											if (tagStr == StringPool.Lookup(-187837338))
											{
												return 2;
											}
											return -1;
										}

										break;
									}

								case ('v'):
									{
										if (tagStr == StringPool.Lookup(-187848651))
										{
											baseStream.Seek(0, SeekOrigin.Begin);
											return 6;
										}

										break;
									}
							}

							break;
						}

					default:
						break;
				}
			}
			// With no short tag matched, parsing restarts at nLen. status starts at 1, and that is
			// what is returned if the reader throws first, since the catch swallows every
			// exception.
			baseStream.Seek(nLen, SeekOrigin.Begin);
			int status = 1;
			try
			{
				TokenReader reader = new TokenReader(baseStream);
				reader.ajic();
				if (reader.ajii() == null)
				{
					baseStream.Seek(nLen, SeekOrigin.Begin);
					return -1;
				}

				string tagName = reader.ajii();

				if (tagName == StringPool.Lookup(-187837315))
				{
					if (reader.ajho(StringPool.Lookup(-187815828), (string)null) == StringPool.Lookup(-187812623))
					{
						status = 4;
					}
				}
				else if (tagName == StringPool.Lookup(-187746995))
				{
					status = 5;
				}
				else if (tagName == StringPool.Lookup(-187848864))
				{
					status = 6;
				}
				else if (tagName == StringPool.Lookup(-187837374))
				{
					status = 7;
				}
				else if (tagName == StringPool.Lookup(-187815874) || tagName == StringPool.Lookup(-187837356))
				{
					string unknwon = reader.ajho(StringPool.Lookup(-187696177), (string)null);
					if ((!string.IsNullOrEmpty(unknwon)) && unknwon.EndsWith(StringPool.Lookup(-187837351)))
					{
						status = 8;
					}
					else
					{
						status = 2;
					}
				}
				else
				{
					// For any other name, 2 is chosen when CharsetLookup.aecw maps it to a code
					// other than None or Unknown; otherwise status stays 1.
					switch (CharsetLookup.aecw(reader.ajii().ToLower()))
					{
						case CharsetCode.None:
						case CharsetCode.Unknown:
							break;

						default:
							status = 2;
							break;
					}
				}
			}
			catch
			{
			}
			baseStream.Seek(nLen, SeekOrigin.Begin);
			return status;
		}

		if ((magicCookie & 0x000000FF) == 0x4D) //Possibly MIME.
		{
			if (NameHelper.amkg(binaryReader, 4, bUnicode).ToLower().Equals(StringPool.Lookup(-187837395)))
			{
				baseStream.Seek(0, SeekOrigin.Begin);
				return 3;
			}
		}
		else if ((magicCookie & 0x000000FF) == 0x7B)
		{
			// The four bytes after the first decide between 9 and 7.
			if (((magicCookie >> 8) & 0x00000000FFFFFFFFL) == 0x6674725C)
			{
				return 9;
			}
			else
			{
				return 7;
			}
		}
		else if ((magicCookie & 0x000000FF) == 0x5B)
		{
			// Seekable streams under 64 KiB are read to the end, and only the last character of
			// the final non-empty chunk counts, so content ending in a line break gives -1. Larger
			// or unseekable streams return 7 unread.
			if (baseStream.CanSeek && baseStream.Length < (64 * 1024))
			{
				StreamReader sr = new StreamReader(baseStream);
				char[] buf = new char[1024];
				char lastch = ' ';
				while (!sr.EndOfStream)
				{
					int read = sr.Read(buf, 0, buf.Length);
					if (read > 0)
					{
						lastch = buf[read - 1];
					}
				}

				if (lastch == ']')
				{
					return 7;
				}
				else
				{
					return -1;
				}
			}
			else
			{
				return 7;
			}
		}
		else if ((magicCookie & 0x00FFFFFF) == 0x2d2d2d)
		{
			return 11;
		}
		else if ((magicCookie & 0x000000FFFFFFFFFFL) == 0x0000003A6D6F7246L)
		{
			// Only the trimmed text before each line's first colon is compared. The first line
			// that passes rewinds the stream; it returns 3 if it also contains the last pooled
			// string, and otherwise ends the scan with -1.
			StreamReader sr = new StreamReader(baseStream);
			bool cont = true;
			while (cont && sr.Peek() != -1)
			{
				String line = sr.ReadLine();

				int index = line.IndexOf(':');
				if (index != -1)
				{
					String firstWord = line.Substring(0, index).Trim();
					if (firstWord != StringPool.Lookup(-187837386)
							&& firstWord != StringPool.Lookup(-187837381)
							&& firstWord != StringPool.Lookup(-187870996)
							&& firstWord != StringPool.Lookup(-187837430)
							&& firstWord == StringPool.Lookup(-187837209))
					{
						baseStream.Seek(0, SeekOrigin.Begin);
						if (line.IndexOf(StringPool.Lookup(-187837200)) != -1)
						{
							return 3;
						}
						cont = false;
					}
				}
			}
		}

		baseStream.Seek(0, SeekOrigin.Begin);
		return -1;
	}

	/// <summary>
	/// Text between a double quote and the next one is skipped, and an unclosed quote skips the
	/// rest. Each hit adds 2 to nums[j] for tab or comma and 1 otherwise, using the first matching
	/// entry of arr. Example: a,"b,c";d with arr {',', ';'} returns 2 and leaves nums at {2, 1}.
	/// </summary>
	static int CountSeparators(String charbuf, Char[] arr, int[] nums)
	{
		int count = 0;
		char[] chars = charbuf.ToCharArray();
		for (int i = 0; i < chars.Length; i++)
		{
			if (chars[i] == '\"')
			{
				i++;
				while (i < chars.Length && (chars[i] != '\"'))
				{
					i++;
				}
			}
			else
			{
				for (int j = 0; j < arr.Length; j++)
				{
					if (chars[i] == arr[j])
					{
						char d = arr[j];
						if (d == '\t' || d == ',')
						{
							nums[j] += 2;
						}
						else
						{
							nums[j] += 1;
						}
						count++;
						break;
					}
				}
			}
		}

		return count;
	}

	#endregion

	/// <summary>
	/// This passes a = true, so a period also makes the result true.
	/// </summary>
	public static bool IsLikelyReference(String formula)
	{
		return HasReferenceSyntax(formula, true);
	}

	/// <summary>
	/// Returns true on the first character that triggers a rule: a leading digit, a leading C or R
	/// of either case followed by a digit, a listed character, a period when a is true, or a
	/// character above 0xFF00. Otherwise IsValidAddress decides. R1 returns true at once, while A1
	/// goes to IsValidAddress. Empty text gives false, and null throws at ToCharArray.
	/// </summary>
	public static bool HasReferenceSyntax(String formula, Boolean a)
	{
		char[] chars = formula.ToCharArray();
		for (int i = 0; i < chars.Length; i++)
		{
			if (i == 0)
			{
				if (char.IsDigit(chars[i]))
				{
					return true;
				}
				char c = chars[i];
				if ((c == 'C') || (c == 'R') || (c == 'c') || (c == 'r'))
				{
					if (i + 1 < chars.Length && char.IsDigit(chars[i + 1]))
					{
						return true;
					}
				}
			}
			char qqq = chars[i];
			switch (qqq)
			{
				case (' '):
				case ('!'):
				case ('\"'):
				case ('#'):
				case ('$'):
				case ('%'):
				case ('&'):
				case ('\''):
				case ('('):
				case (')'):
				case ('+'):
				case (','):
				case ('-'):
				case ('<'):
				case ('='):
				case ('>'):
				case ('@'):
				case ('\\'):
				case ('^'):
				case ('{'):
				case ('|'):
				case ('}'):
				case ('~'):
				case ('\u00a0'):
				case ('’'):
				case ('”'):
				case ('\u3000'):
					return true;

				case ('.'):
					if (a == true)
					{
						return true;
					}
					break;
				default:
					if (chars[i] > 0xff00)
					{
						return true;
					}
					break;
			}
		}

		return IsValidAddress(formula);
	}

	/// <summary>
	/// Any of the five listed characters returns true at once. Otherwise the bbyy result counts
	/// only when index 0 is not -1 and index 1 is within MaxColumnIndex; no upper row bound is
	/// checked.
	/// </summary>
	public static bool IsNameCandidate(String formula)
	{
		char[] chars = formula.ToCharArray();
		for (int i = 0; i < chars.Length; i++)
		{
			char c = chars[i];
			switch (c)
			{
				case '!':
				case '+':
				case '-':
				case '[':
				case ']':
					{
						return true;
					}
			}
		}

		int[] w = DateConverter3.bbyy(chars, 0, chars.Length - 1, false,
				MaxRowIndex, MaxColumnIndex);
		if (w == null || w[0] == -1)
		{
			return false;
		}
		if (w[1] > MaxColumnIndex)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// The text is parsed over its full range. It is valid only when index 0, read as the row, and
	/// index 1, read as the column, both lie within the inclusive limits.
	/// </summary>
	public static bool IsValidAddress(string s)
	{
		if (s == null || s == String.Empty)
		{
			return false;
		}
		int[] z = DateConverter3.bbyy(s.ToCharArray(),
				0, s.Length - 1, false,
				MaxRowIndex, MaxColumnIndex);
		if (z == null)
		{
			return false;
		}
		int row = z[0];
		int col = z[1];
		if (row < 0 || row > MaxRowIndex || col < 0 || col > MaxColumnIndex)
		{
			return false;
		}
		return true;
	}

	public static bool IsValidAddressChars(char[] chars)
	{
		if (chars == null || chars.Length == 0)
		{
			return false;
		}
		int[] w = DateConverter3.bbyy(chars, 0, chars.Length - 1, false,
				MaxRowIndex, MaxColumnIndex);
		if (w == null)
		{
			return false;
		}
		int row = w[0];
		int col = w[1];
		if (row < 0 || row > MaxRowIndex || col < 0 || col > MaxColumnIndex)
		{
			return false;
		}
		return true;
	}

	internal static void ValidateRow(int i)
	{
		if (i < 0 || i > MaxRowIndex)
		{
			throw new ArgumentException(StringPool.Lookup(-187837245));
		}
	}
	internal static void ValidateColumn(int i)
	{
		if (i < 0 || i > MaxColumnIndex)
		{
			throw new ArgumentException(StringPool.Lookup(-187837222));
		}
	}
	internal static void ValidateCell(int a, int b)
	{
		if (a < 0 || a > MaxRowIndex)
		{
			throw new ArgumentException(StringPool.Lookup(-187837245));
		}
		if (b < 0 || b > MaxColumnIndex)
		{
			throw new ArgumentException(StringPool.Lookup(-187837222));
		}
	}
	/// <summary>
	/// Both corners must be within the limits, and the second must not come before the first.
	/// Example: a = 5, c = 3 fails the third check because 3 &lt; 5.
	/// </summary>
	internal static void ValidateRange(int a, int b, int c, int d)
	{
		if (a < 0 || a > MaxRowIndex)
		{
			throw new ArgumentException(StringPool.Lookup(-187837250));
		}
		if (b < 0 || b > MaxColumnIndex)
		{
			throw new ArgumentException(StringPool.Lookup(-187837281));
		}
		if (c < 0 || c > MaxRowIndex || c < a)
		{
			throw new ArgumentException(StringPool.Lookup(-187836551));
		}
		if (d < 0 || d > MaxColumnIndex || d < b)
		{
			throw new ArgumentException(StringPool.Lookup(-187836580));
		}
	}
	internal static void ValidateRowSpan(int a, int b)
	{
		if (a < 0 || a > MaxRowIndex)
		{
			throw new ArgumentException(StringPool.Lookup(-187837250));
		}
		if (b < 0 || b > MaxRowIndex || b < a)
		{
			throw new ArgumentException(StringPool.Lookup(-187836551));
		}
	}
	internal static void ValidateColumnSpan(int a, int b)
	{
		if (a < 0 || a > MaxColumnIndex)
		{
			throw new ArgumentException(StringPool.Lookup(-187837281));
		}
		if (b < 0 || b > MaxColumnIndex || b < a)
		{
			throw new ArgumentException(StringPool.Lookup(-187836580));
		}
	}

	/// <summary>
	/// Generates a sheet name that is not used yet.
	/// </summary>
	/// <param name="f">this Worksheets</param>
	/// <returns>
	/// return new sheet name
	/// </returns>
	internal static String NextUniqueName(Workbook3 f)
	{
		String str;
		do
		{
			// The counter lives on the workbook and is increased before each try, so no number is
			// offered twice. The loop ends at the first candidate for which bcwi returns null.
			f.bcti++;
			str = StringPool.Lookup(-187786942) + f.bcti;
		}
		while (f.bcwi(str) != null);
		return str;
	}

	/// <summary>
	/// Copy Function.
	/// </summary>
	/// <param name="p">this Worksheets</param>
	/// <param name="name">Original sheet name</param>
	/// <returns>New sheet name</returns>
	internal static String MakeUniqueName(Workbook3 p, String name)
	{
		int cnt, i;
		int nums = 2;
		bool flagIsNum;
		int num;
		char[] chars;
		// A name ending in digits inside its last parentheses keeps only its base, and numbering
		// continues from that number plus one. Sheet (3) gives base Sheet and starts at 4, while
		// Sheet () is kept whole and starts at 2. An empty name throws here.
		if (name[name.Length - 1] == ')')
		{
			cnt = name.LastIndexOf('(');
			flagIsNum = false;
			num = 0;
			if (cnt != -1)
			{
				chars = name.ToCharArray();
				cnt++;
				// Only digits up to the closing parenthesis are read. Any other character cancels
				// the numbered form, and the name is then kept whole.
				for (; cnt < chars.Length - 1; cnt++)
				{
					if (char.IsDigit(chars[cnt]))
					{
						flagIsNum = true;
						num = num * 10 + (chars[cnt] - '0');
					}
					else
					{
						flagIsNum = false;
						break;
					}
				}
			}
			if (flagIsNum == true)
			{
				nums = num + 1;
				name = name.Substring(0, name.LastIndexOf('(')).TrimEnd();
			}
		}
		String temp;
		// Names are keyed in upper case, so the lookup ignores case; Hashtable.Add throws if two
		// existing names share an upper-case key.
		Hashtable h = new Hashtable(p.Count);
		for (i = 0; i < p.Count; i++)
		{
			h.Add(p[i].opo().ToUpper(), p[i]);
		}
		for (; ; )
		{
			// Any candidate of 32 characters or more gives up this scheme and falls back to
			// NextUniqueName.
			temp = name + StringPool.Lookup(-187836612) + nums + StringPool.Lookup(-187749573);
			if (temp.Length >= 32)
			{
				return NextUniqueName(p);
			}
			if (h[temp.ToUpper()] == null)
			{
				return temp;
			}
			nums++;
		}
	}
}
