/*
 * Parses a binary entity stream into numbered ValueNode objects. The stream starts with a
 * signature, four counters and a block of marker-separated strings and doubles. After that come
 * node records, which ReadNode decodes with a byte-tag state machine, recursing for nested
 * subtypes. When node 0 is a TextBuffer, its lines are rebuilt from the header values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

internal sealed class BinaryEntityReader2 : TextStyleParser
{
	public static readonly byte[] HeaderSignatureA;

	public static readonly byte[] HeaderSignatureB;

	private static readonly byte[] TrailerSignature;

	/// <summary>
	/// Wraps the array in a MemoryStream, which is seekable, as AddNumber's look-ahead needs.
	/// </summary>
	internal static Dictionary<int, ValueNode> Read(byte[] data)
	{
		return Read(new MemoryStream(data)
		{
			Position = 0L
		});
	}

	internal static Dictionary<int, ValueNode> Read(Stream stream)
	{
		Dictionary<int, ValueNode> dictionary = new Dictionary<int, ValueNode>();
		// Disposing the BinaryReader at the end also closes the stream passed in.
		using (BinaryReader binaryReader = new BinaryReader(stream))
		{
			byte[] header = binaryReader.ReadBytes(15);
			// Only the first 14 of the 15 header bytes are checked. Each position may match either
			// signature, so a header that mixes bytes from both still passes.
			for (int i = 0; i < 14; i++)
			{
				if (header[i] != HeaderSignatureA[i] && header[i] != HeaderSignatureB[i])
				{
					throw new Exception(ResourceStrings2.GetString(-923309629));
				}
			}
			int formatVersion = binaryReader.ReadInt32();
			int recordCount = binaryReader.ReadInt32();
			int bodyCount = binaryReader.ReadInt32();
			int historyFlag = binaryReader.ReadInt32();
			// Each single byte read and discarded here is a marker before the value that follows
			// it. Two of the strings are skipped too; only the version text and the three doubles
			// are kept.
			binaryReader.ReadByte();
			binaryReader.ReadString();
			binaryReader.ReadByte();
			string versionText = binaryReader.ReadString();
			binaryReader.ReadByte();
			binaryReader.ReadString();
			binaryReader.ReadByte();
			double unitScale = binaryReader.ReadDouble();
			binaryReader.ReadByte();
			double absoluteTolerance = binaryReader.ReadDouble();
			binaryReader.ReadByte();
			double normalTolerance = binaryReader.ReadDouble();
			VersionParser version = VersionParser.TryParse(versionText);
			// With a positive count, exactly that many nodes are read, and a node that ends early
			// or has an unknown name throws.
			if (recordCount > 0)
			{
				for (int index = 0; index < recordCount; index++)
				{
					ValueNode node = ReadNode(binaryReader, version);
					if (node == null)
					{
						throw new Exception(ResourceStrings2.GetString(-923309608));
					}
					dictionary.Add(index, node);
				}
			}
			else
			{
				// Without a count, nodes are read until fewer bytes than the trailer's length
				// remain. Null nodes are dropped, but their index is still used up, so keys can
				// have gaps. Afterwards the position goes back to where the last attempt began.
				int index = 0;
				long position = 0L;
				do
				{
					position = binaryReader.BaseStream.Position;
					ValueNode node = ReadNode(binaryReader, version);
					if (node != null)
					{
						dictionary.Add(index, node);
					}
					index++;
				}
				while (binaryReader.BaseStream.Position < binaryReader.BaseStream.Length - TrailerSignature.Length);
				binaryReader.BaseStream.Position = position;
			}
			// The header lines use a fixed culture, so number formatting does not depend on the
			// machine's locale.
			if (dictionary.ContainsKey(0) && dictionary[0] is TextBuffer)
			{
				CultureInfo cultureInfo = new CultureInfo(ResourceStrings2.GetString(-923326589));
				StringBuilder productId = new StringBuilder();
				string[] parts = new string[2] { ResourceStrings2.GetString(-923309635), ResourceStrings2.GetString(-923309685) };
				foreach (string part in parts)
				{
					if (productId.Length > 0)
					{
						productId.Append(' ');
					}
					// The product id joins two resource strings with single spaces, after removing
					// a third resource string from each one.
					productId.Append(part.Replace(ResourceStrings2.GetString(-923334665), string.Empty));
				}
				TextBuffer buffer = (TextBuffer)dictionary[0];
				List<string> list = new List<string>();
				list.Add(string.Format(cultureInfo, ResourceStrings2.GetString(-923309670), formatVersion, 0, bodyCount, historyFlag));
				list.Add(string.Format(cultureInfo, ResourceStrings2.GetString(-923309710), productId.Length, productId.ToString(), versionText.Length, versionText));
				list.Add(string.Format(cultureInfo, ResourceStrings2.GetString(-923309752), ValueNode.FormatDouble(unitScale), ValueNode.FormatDouble(absoluteTolerance), ValueNode.FormatDouble(normalTolerance)));
				buffer.SetLines(list);
			}
		}
		return dictionary;
	}

	/// <summary>
	/// Decodes one node. Name tags come first: a 14 means another name part follows, and a 13 marks
	/// the last part. The parts are joined with a resource separator. Value tokens are then
	/// gathered until a terminator or subtype-end tag. Returns null if the stream ends first, or if
	/// no ValueNode is registered for the name.
	/// </summary>
	private static ValueNode ReadNode(BinaryReader reader, VersionParser version)
	{
		ReadState state = ReadState.Start;
		string name = string.Empty;
		List<int> references = new List<int>();
		List<float> numbers = new List<float>();
		List<string> strings = new List<string>();
		List<object> values = new List<object>();
		bool afterPointer = false;
		bool finished = false;
		byte tag = 0;
		ValueNode subtype = null;
		while (reader.BaseStream.Position < reader.BaseStream.Length && !finished)
		{
			switch (state)
			{
			case ReadState.Start:
				tag = reader.ReadByte();
				if (tag == 13 || tag == 14)
				{
					state = ReadState.NameTag;
				}
				else
				{
					throw new NotImplementedException(ResourceStrings2.GetString(-923309788));
				}
				break;
			case ReadState.NextToken:
				tag = reader.ReadByte();
				// An unrecognised tag leaves the state at NextToken, so that byte is skipped
				// silently.
				switch (tag)
				{
				case 12:
					state = ReadState.Pointer;
					break;
				case 4:
				case 21:
					state = ReadState.Integer;
					break;
				case 6:
					state = ReadState.DoubleValue;
					break;
				case 7:
					state = ReadState.SizedString;
					break;
				case 13:
				case 14:
					state = ReadState.StringValue;
					break;
				case 17:
					state = ReadState.Terminator;
					break;
				case 19:
				case 20:
					state = ReadState.Vector;
					break;
				case 11:
					state = ReadState.Forward;
					break;
				case 10:
					state = ReadState.Reversed;
					break;
				case 15:
					state = ReadState.SubtypeStart;
					break;
				case 16:
					state = ReadState.SubtypeEnd;
					break;
				}
				break;
			case ReadState.Pointer:
			{
				int reference = reader.ReadInt32();
				values.Add(reference);
				// Every pointer is kept in values, but only positive ones count as references.
				// afterPointer lets AddNumber drop a placeholder that sits between two pointers.
				if (reference > 0)
				{
					references.Add(reference);
				}
				state = ReadState.NextToken;
				afterPointer = true;
				break;
			}
			case ReadState.Integer:
			{
				// Integers are stored as float, so values beyond 2^24 lose precision.
				float number = reader.ReadInt32();
				values.Add(number);
				AddNumber(reader, number, afterPointer, numbers);
				state = ReadState.NextToken;
				afterPointer = false;
				break;
			}
			case ReadState.DoubleValue:
			{
				double number = SanitizeDouble(reader.ReadDouble());
				values.Add(number);
				AddNumber(reader, (float)number, afterPointer, numbers);
				state = ReadState.NextToken;
				afterPointer = false;
				break;
			}
			case ReadState.Vector:
			{
				double x = SanitizeDouble(reader.ReadDouble());
				double y = SanitizeDouble(reader.ReadDouble());
				double z = SanitizeDouble(reader.ReadDouble());
				values.Add(x);
				values.Add(y);
				values.Add(z);
				numbers.Add((float)x);
				numbers.Add((float)y);
				numbers.Add((float)z);
				state = ReadState.NextToken;
				afterPointer = false;
				break;
			}
			case ReadState.StringValue:
			{
				string text = reader.ReadString();
				strings.Add(text);
				values.Add(text);
				state = ReadState.NextToken;
				afterPointer = false;
				break;
			}
			case ReadState.SubtypeStart:
				// A nested node is read recursively until its own end tag. If there are several,
				// only the last one becomes the parent.
				subtype = ReadNode(reader, version);
				state = ReadState.NextToken;
				break;
			case ReadState.SizedString:
			{
				string text = reader.ReadString();
				values.Add(new SizedText(text));
				state = ReadState.NextToken;
				afterPointer = false;
				break;
			}
			case ReadState.NamePart:
			{
				string part = reader.ReadString();
				if (!string.IsNullOrEmpty(name))
				{
					name += ResourceStrings2.GetString(-923331280);
				}
				name += part;
				tag = reader.ReadByte();
				if (tag == 13 || tag == 14)
				{
					state = ReadState.NameTag;
				}
				else
				{
					throw new NotImplementedException(ResourceStrings2.GetString(-923309788));
				}
				break;
			}
			case ReadState.NameEnd:
			{
				string part = reader.ReadString();
				if (!string.IsNullOrEmpty(name))
				{
					name += ResourceStrings2.GetString(-923331280);
				}
				name += part;
				state = ReadState.NextToken;
				break;
			}
			case ReadState.NameTag:
				state = (tag == 13) ? ReadState.NameEnd : ReadState.NamePart;
				break;
			case ReadState.Reversed:
				values.Add(TraversalOrder.Reversed);
				state = ReadState.NextToken;
				break;
			case ReadState.Forward:
				values.Add(TraversalOrder.Forward);
				state = ReadState.NextToken;
				break;
			case ReadState.Terminator:
			case ReadState.SubtypeEnd:
				finished = true;
				break;
			default:
				throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923309798));
			}
		}
		if (!finished)
		{
			return null;
		}
		ValueNode result = EditorProviderRegistry.GetInstance().CreateByKeyword(name, version);
		if (result != null)
		{
			// The subtype is linked before the collected values are handed over, and it may be
			// null.
			result.SetParent(subtype);
			result.InitializeWithValues(name, values, references, numbers, strings);
		}
		return result;
	}

	/// <summary>
	/// Leaves a 0 or -1 out of numbers when it comes right after a pointer and the next byte is
	/// another pointer tag. Example: pointer, 0, pointer keeps the 0 in values but not in numbers.
	/// The peek needs a seekable stream.
	/// </summary>
	private static void AddNumber(BinaryReader reader, float value, bool afterPointer, List<float> numbers)
	{
		if (value == 0f || value == -1f)
		{
			long position = reader.BaseStream.Position;
			if (position < reader.BaseStream.Length)
			{
				byte next = reader.ReadByte();
				reader.BaseStream.Position = position;
				if (next == 12 && afterPointer)
				{
					return;
				}
			}
		}
		numbers.Add(value);
	}

	/// <summary>
	/// A NaN becomes -1.0, so it is also dropped by AddNumber's placeholder check.
	/// </summary>
	public static double SanitizeDouble(double value)
	{
		if (double.IsNaN(value))
		{
			return -1.0;
		}
		return value;
	}
}
