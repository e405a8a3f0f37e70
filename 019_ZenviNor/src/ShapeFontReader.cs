/*
 * Skips the first 60 bytes of a seekable stream, decompresses the rest and reads it as text lines,
 * each split on two separators. A line's first token either names one of five properties or opens
 * a section. A property is stored with its value only when the line has exactly two tokens. A
 * section's parser takes over the same reader and reads lines until an end-marker line or a count
 * limit. After all text is read, the shape entries and the caller's colors are combined into
 * Colors and WhiteColor, and the fixed dash patterns are filled in.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class ShapeFontReader
{
	/// <summary>
	/// Keyed by each shape entry's key plus one. An index is absent when it has no entry or its
	/// entry's mode is not 1, 3, 4 or 5.
	/// </summary>
	internal Dictionary<byte, byte[]> Colors;

	/// <summary>
	/// Stays null unless index 7 gets a color in BuildColors.
	/// </summary>
	internal byte[] WhiteColor;

	private Dictionary<short, string> aciTable = new Dictionary<short, string>();

	internal Dictionary<short, HeaderReader24> ShapeEntries = new Dictionary<short, HeaderReader24>();

	internal Dictionary<short, string> LineweightTable = new Dictionary<short, string>();

	private Dictionary<string, string> properties = new Dictionary<string, string>();

	internal Dictionary<short, float[]> DashPatterns = new Dictionary<short, float[]>();

	public ShapeFontReader(Stream stream, Dictionary<byte, byte[]> sourceColors)
	{
		// The stream must support seeking.
		stream.Seek(60L, SeekOrigin.Begin);
		using (EncodingStream decompressed = new EncodingStream(stream, CompressionMode4.Decompress))
		{
			using (StreamReader streamReader = new StreamReader(decompressed))
			{
				while (!streamReader.EndOfStream)
				{
					string[] array = streamReader.ReadLine().Split(new string[2] { ResourceStrings2.GetString(-923302744), ResourceStrings2.GetString(-923326331) }, StringSplitOptions.RemoveEmptyEntries);
					if (array.Length == 0)
					{
						continue;
					}
					string text = array[0];
					if (text == ResourceStrings2.GetString(-923302829) || text == ResourceStrings2.GetString(-923302879) || text == ResourceStrings2.GetString(-923302905) || text == ResourceStrings2.GetString(-923302892) || text == ResourceStrings2.GetString(-923302431))
					{
						if (array.Length == 2)
						{
							// A repeated property name throws, as Dictionary.Add rejects duplicate
							// keys.
							properties.Add(text, array[1]);
						}
					}
					else if (text == ResourceStrings2.GetString(-923302453))
					{
						// With maxCount 256 the loop reads at most 257 lines, since it runs while
						// the counter is at most maxCount.
						aciTable = ReadIndexedTable(streamReader, 256);
					}
					else if (text == ResourceStrings2.GetString(-923302437))
					{
						ReadShapeEntries(streamReader);
					}
					else if (text == ResourceStrings2.GetString(-923302486))
					{
						LineweightTable = ReadLineweightTable(streamReader, 27);
					}
				}
			}
		}
		// Runs only after the text is fully read, because it needs ShapeEntries; it uses whichever
		// shape-entry section was read last.
		Colors = BuildColors(sourceColors);
		InitDashPatterns();
	}

	private void ReadShapeEntries(StreamReader reader)
	{
		// Each call replaces the dictionary, so a later section discards an earlier one.
		ShapeEntries = new Dictionary<short, HeaderReader24>();
		int num = 0;
		while (num < 256)
		{
			num++;
			string text = reader.ReadLine();
			if (string.Equals(text, ResourceStrings2.GetString(-923316977)))
			{
				break;
			}
			string[] array = text.Split(new string[1] { ResourceStrings2.GetString(-923326331) }, StringSplitOptions.RemoveEmptyEntries);
			// At most 256 key lines are read, and a non-numeric or repeated key throws.
			// HeaderReader24 is handed the same reader, so whatever it reads comes from the lines
			// after the key line.
			ShapeEntries.Add(short.Parse(array[0]), new HeaderReader24(reader));
		}
	}

	private Dictionary<short, string> ReadIndexedTable(StreamReader reader, int maxCount)
	{
		Dictionary<short, string> dictionary = new Dictionary<short, string>();
		int num = 0;
		while (num <= maxCount)
		{
			num++;
			string text = reader.ReadLine();
			if (string.Equals(text, ResourceStrings2.GetString(-923316977)))
			{
				break;
			}
			string[] array = text.Split(new string[1] { ResourceStrings2.GetString(-923302744) }, StringSplitOptions.RemoveEmptyEntries);
			// Lines that do not split into exactly two tokens are skipped.
			if (array.Length == 2)
			{
				dictionary.Add(short.Parse(array[0]), array[1]);
			}
		}
		return dictionary;
	}

	private Dictionary<short, string> ReadLineweightTable(StreamReader reader, int maxCount)
	{
		Dictionary<short, string> dictionary = new Dictionary<short, string>();
		int num = 0;
		while (num <= maxCount)
		{
			num++;
			string text = reader.ReadLine();
			if (string.Equals(text, ResourceStrings2.GetString(-923316977)))
			{
				break;
			}
			string[] array = text.Split(new string[1] { ResourceStrings2.GetString(-923302744) }, StringSplitOptions.RemoveEmptyEntries);
			// An unparsable index becomes 0, and each line needs at least two tokens. A numeric
			// second token keeps the default value; otherwise the text before the first separator
			// in that token is stored.
			short.TryParse(array[0], out short index);
			short result = 0;
			string value = ResourceStrings2.GetString(-923332216);
			if (!short.TryParse(array[1], out result))
			{
				string[] array2 = array[1].Split(new string[1] { ResourceStrings2.GetString(-923334665) }, StringSplitOptions.RemoveEmptyEntries);
				if (array2.Length != 0)
				{
					value = array2[0];
				}
			}
			dictionary.Add(index, value);
		}
		return dictionary;
	}

	private Dictionary<byte, byte[]> BuildColors(Dictionary<byte, byte[]> sourceColors)
	{
		Dictionary<byte, byte[]> dictionary = new Dictionary<byte, byte[]>();
		foreach (KeyValuePair<short, HeaderReader24> item in ShapeEntries)
		{
			// The byte cast wraps, so key 255 maps to index 0; each resulting index must exist in
			// sourceColors.
			byte b = (byte)(item.Key + 1);
			byte[] array = sourceColors[b];
			HeaderReader24 value = item.Value;
			if (value.SecondInteger() == 1)
			{
				// Mode 1 blends toward 255 by (100 - FirstInteger) percent: FirstInteger 70 gives
				// 0.3, so a channel of 100 becomes 100 + 0.3 * 155 = 146.
				double num2 = (double)(100 - value.FirstInteger()) * 0.01;
				byte b3 = (byte)((double)(int)array[0] + num2 * (double)(255 - array[0]));
				byte b4 = (byte)((double)(int)array[1] + num2 * (double)(255 - array[1]));
				byte b5 = (byte)((double)(int)array[2] + num2 * (double)(255 - array[2]));
				dictionary[b] = new byte[3] { b3, b4, b5 };
				// For index 7, WhiteColor is a gray of the blend factor alone, 0.3 * 255 = 76 in
				// that example.
				if (b == 7)
				{
					WhiteColor = new byte[3]
					{
						(byte)(num2 * 255.0),
						(byte)(num2 * 255.0),
						(byte)(num2 * 255.0)
					};
				}
			}
			if (value.SecondInteger() == 3)
			{
				// With ThirdInteger -1 the source color is used; otherwise FourthInteger holds
				// packed RGB, so 0x336699 gives 51, 102, 153.
				byte[] array2 = ((value.ThirdInteger() == -1) ? array : new byte[3]
				{
					(byte)(value.FourthInteger() >> 16),
					(byte)(value.FourthInteger() >> 8),
					(byte)value.FourthInteger()
				});
				// Luma from the weights 0.2989, 0.587 and 0.114, lightened by the same percentage
				// as mode 1, gives a gray.
				byte b6 = (byte)(0.2989 * (double)(int)array2[0] + 0.587 * (double)(int)array2[1] + 0.114 * (double)(int)array2[2]);
				double num3 = (double)(100 - value.FirstInteger()) * 0.01;
				b6 = (byte)((double)(int)b6 + num3 * (double)(255 - b6));
				dictionary[b] = new byte[3] { b6, b6, b6 };
				// For modes 3, 4 and 5, index 7 sets WhiteColor to all zeros.
				if (b == 7)
				{
					WhiteColor = new byte[3];
				}
			}
			// Modes 4 and 5 take the packed RGB in FourthInteger as is, with no lightening.
			if (value.SecondInteger() == 4 || value.SecondInteger() == 5)
			{
				byte b7 = (byte)(value.FourthInteger() >> 16);
				byte b8 = (byte)(value.FourthInteger() >> 8);
				byte b9 = (byte)value.FourthInteger();
				dictionary[b] = new byte[3] { b7, b8, b9 };
				if (b == 7)
				{
					WhiteColor = new byte[3];
				}
			}
		}
		return dictionary;
	}

	private void InitDashPatterns()
	{
		// Each of the patterns 0 to 30 lists lengths as multiples of this 6-unit base, so pattern
		// 0 is a single 6 and pattern 1 is 10.8 then 7.2. Add throws if this runs twice on the
		// same dictionary.
		float num = 6f;
		DashPatterns.Add(0, new float[1] { num });
		DashPatterns.Add(1, new float[2]
		{
			num * 1.8f,
			num * 1.2f
		});
		DashPatterns.Add(2, new float[2]
		{
			0.37f * num,
			0.8f * num
		});
		DashPatterns.Add(3, new float[4]
		{
			1.57f * num,
			0.52f * num,
			0.37f * num,
			0.52f * num
		});
		DashPatterns.Add(4, new float[2]
		{
			num * 1.5f,
			num * 4.5f
		});
		DashPatterns.Add(5, new float[2]
		{
			num * 3f,
			num * 3f
		});
		DashPatterns.Add(6, new float[2]
		{
			num * 4.5f,
			num * 1.5f
		});
		DashPatterns.Add(7, new float[2]
		{
			num * 3f,
			num * 9f
		});
		DashPatterns.Add(8, new float[2]
		{
			num * 6f,
			num * 6f
		});
		DashPatterns.Add(9, new float[2]
		{
			num * 9f,
			num * 3f
		});
		DashPatterns.Add(10, new float[2]
		{
			num * 3.6f,
			num * 2.4f
		});
		DashPatterns.Add(11, new float[6]
		{
			num * 2.5f,
			num * 0.7f,
			num * 0.7f,
			num * 0.7f,
			num * 0.7f,
			num * 0.7f
		});
		DashPatterns.Add(12, new float[4]
		{
			num * 4.2f,
			num * 0.6f,
			num * 0.6f,
			num * 0.6f
		});
		DashPatterns.Add(13, new float[6]
		{
			num * 4.2f,
			num * 0.4f,
			num * 0.4f,
			num * 0.2f,
			num * 0.4f,
			num * 0.4f
		});
		DashPatterns.Add(14, new float[4]
		{
			num * 4.8f,
			num * 0.42f,
			num * 0.38f,
			num * 0.42f
		});
		DashPatterns.Add(15, new float[8]
		{
			num * 3f,
			num * 0.42f,
			num * 0.38f,
			num * 0.42f,
			num * 0.6f,
			num * 0.42f,
			num * 0.38f,
			num * 0.42f
		});
		DashPatterns.Add(16, new float[2]
		{
			num * 0.38f,
			num * 5.7f
		});
		DashPatterns.Add(17, new float[2]
		{
			num * 0.35f,
			num * 0.35f
		});
		DashPatterns.Add(18, new float[2]
		{
			num * 3.6f,
			num * 2.4f
		});
		DashPatterns.Add(19, new float[4]
		{
			num * 6.73f,
			num * 2.4f,
			num * 3.6f,
			num * 0.12f
		});
		DashPatterns.Add(20, new float[6]
		{
			num * 4.8f,
			num * 0.42f,
			num * 0.38f,
			num * 0.42f,
			num * 0.38f,
			num * 0.42f
		});
		DashPatterns.Add(21, new float[8]
		{
			num * 4.8f,
			num * 0.42f,
			num * 0.38f,
			num * 0.42f,
			num * 0.38f,
			num * 0.42f,
			num * 0.38f,
			num * 0.42f
		});
		DashPatterns.Add(22, new float[2]
		{
			num * 0.38f,
			num * 0.42f
		});
		DashPatterns.Add(23, new float[4]
		{
			num * 6.73f,
			num * 2.4f,
			num * 3.6f,
			num * 2.4f
		});
		DashPatterns.Add(24, new float[6]
		{
			num * 6.73f,
			num * 2.4f,
			num * 3.6f,
			num * 2.4f,
			num * 3.6f,
			num * 2.4f
		});
		DashPatterns.Add(25, new float[4]
		{
			num * 3.6f,
			num * 0.42f,
			num * 0.38f,
			num * 0.42f
		});
		DashPatterns.Add(26, new float[6]
		{
			num * 3.6f,
			num * 0.42f,
			num * 3.6f,
			num * 0.42f,
			num * 0.38f,
			num * 0.42f
		});
		DashPatterns.Add(27, new float[6]
		{
			num * 3.6f,
			num * 0.42f,
			num * 0.38f,
			num * 0.42f,
			num * 0.38f,
			num * 0.42f
		});
		DashPatterns.Add(28, new float[8]
		{
			num * 3.6f,
			num * 0.42f,
			num * 3.6f,
			num * 0.42f,
			num * 0.38f,
			num * 0.42f,
			num * 0.38f,
			num * 0.42f
		});
		DashPatterns.Add(29, new float[8]
		{
			num * 3.6f,
			num * 0.42f,
			num * 0.38f,
			num * 0.42f,
			num * 0.38f,
			num * 0.42f,
			num * 0.38f,
			num * 0.42f
		});
		DashPatterns.Add(30, new float[10]
		{
			num * 3.6f,
			num * 0.42f,
			num * 3.6f,
			num * 0.42f,
			num * 0.38f,
			num * 0.42f,
			num * 0.38f,
			num * 0.42f,
			num * 0.38f,
			num * 0.42f
		});
	}
}
