/*
 * Holds four unrelated internal helpers: a growable stack of doubles, a salted password hasher
 * that builds and checks a 60-character '$type$cost$' string followed by encoded salt and hash, a
 * visitor that sets shape heights from their metrics, and an importer that copies custom document
 * properties from a package part into the document's property collection. Both hashing entry
 * points go through HashWithScheme, which validates the input and passes a clipped UTF-8 key to
 * ComputeHashOfModifiedKey. VerifyPassword reads the type, cost and salt out of a stored string,
 * hashes the candidate again with them and compares the two strings. The importer walks elements
 * forward with a DocxReader, reading the elements it recognises and skipping the rest.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using ZenbeMex.Properties;

/// <summary>
/// Array-backed LIFO of doubles: the top is _data[_size - 1], and slots at _size and above are
/// spare capacity.
/// </summary>
internal sealed class DoubleStack
{
	private double[] _data;
	private int _size;
	/// <summary>
	/// Never assigned, so it keeps the default 0.0; Pop writes it into each slot it vacates.
	/// </summary>
	private static double _freeSlot;

	public DoubleStack()
	{
		_data = EmptyArray;
	}

	public DoubleStack(int capacity)
	{
		ArgumentGuard.RequireNonNegative(capacity, StringTable2.Lookup(-2076872793));
		_data = new double[capacity];
	}

	public DoubleStack(double[] values)
	{
		ArgumentGuard.Require((object)values, StringTable2.Lookup(-2076872752));
		_size = values.Length;
		_data = new double[_size];
		values.CopyTo(_data, 0);
	}

	public DoubleStack(DoubleStack stack)
	{
		ArgumentGuard.Require((object)stack, StringTable2.Lookup(-2076876362));
		_size = stack._size;
		_data = new double[_size];
		Array.Copy(stack._data, 0, _data, 0, _size);
	}

	private static readonly double[] EmptyArray = new double[0];

	private void ThrowIfEmpty()
	{
		if (_size == 0)
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2076876382));
		}
	}

	public void Clear()
	{
		Array.Clear(_data, 0, _size);
		_size = 0;
	}

	public bool Contains(double value)
	{
		if (_size == 0)
		{
			return false;
		}
		// Searches backward from the top slot across exactly _size items, so spare capacity is
		// never matched.
		return Array.LastIndexOf(_data, value, _size - 1, _size) >= 0;
	}

	public void CopyTo(double[] array, int arrayIndex)
	{
		ArgumentGuard.Require((object)array, StringTable2.Lookup(-2076872752));
		ArgumentGuard.RequireNonNegative(arrayIndex, StringTable2.Lookup(-2076876344));
		if (arrayIndex + _size > array.Length)
		{
			throw new ArgumentException(StringTable2.Lookup(-2076876289));
		}
		// Writes in pop order, top first: a stack pushed 1, 2, 3 copies out as 3, 2, 1.
		for (int i = 0; i < _size; i++)
		{
			array[i + arrayIndex] = _data[_size - i - 1];
		}
	}

	public double Peek()
	{
		ThrowIfEmpty();
		return _data[_size - 1];
	}

	public double Pop()
	{
		ThrowIfEmpty();
		// Decrements before indexing, so the top item is read and _size becomes its index.
		double result = _data[--_size];
		_data[_size] = _freeSlot;
		return result;
	}

	public void Push(double item)
	{
		if (_size == _data.Length)
		{
			// Growth goes 0 to 4, then doubles: 4 to 8 to 16; existing items keep their indices.
			double[] array = new double[(_data.Length == 0) ? 4 : (_data.Length * 2)];
			Array.Copy(_data, 0, array, 0, _size);
			_data = array;
		}
		_data[_size++] = item;
	}

	public double[] ToArray()
	{
		double[] array = new double[_size];
		CopyTo(array, 0);
		return array;
	}

	public void TrimExcess()
	{
		// Shrinks only when use is below 90% of capacity: capacity 10 gives a threshold of 9, so a
		// size of 8 shrinks the array to 8 and a size of 9 leaves it alone.
		int num = (int)((double)_data.Length * 0.9);
		if (_size < num)
		{
			double[] array = new double[_size];
			Array.Copy(_data, 0, array, 0, _size);
			_data = array;
		}
	}

	public override bool Equals(object obj)
	{
		if (null == obj)
		{
			return false;
		}
		if (this == obj)
		{
			return true;
		}
		if (obj.GetType() != typeof(DoubleStack))
		{
			return false;
		}
		return Equals((DoubleStack)obj);
	}

	private bool Equals(DoubleStack obj)
	{
		if (null == obj)
		{
			return false;
		}
		if ((object)this == obj)
		{
			return true;
		}
		if (GetCount() != obj.GetCount())
		{
			return false;
		}
		// Compares bottom to top, index by index, and only over the live items, so differing spare
		// capacity does not matter.
		for (int i = 0; i < GetCount(); i++)
		{
			if (_data[i] != obj._data[i])
			{
				return false;
			}
		}
		return true;
	}

	public override int GetHashCode()
	{
		// Seeds with the count and folds in each live item bottom to top with multiplier 397, so
		// equal stacks give equal hashes.
		int num = GetCount();
		for (int i = 0; i < GetCount(); i++)
		{
			num = num * 397 + _data[i].GetHashCode();
		}
		return num;
	}

	public int GetCount()
	{
		return _size;
	}
}

internal sealed class PasswordHasher
{
	/// <summary>
	/// 64-entry output alphabet; EncodeAndAppend indexes it with 6-bit values, 0 to 63.
	/// </summary>
	private static readonly byte[] EncodedData = new byte[64]
	{
		46, 47, 65, 66, 67, 68, 69, 70, 71, 72,
		73, 74, 75, 76, 77, 78, 79, 80, 81, 82,
		83, 84, 85, 86, 87, 88, 89, 90, 97, 98,
		99, 100, 101, 102, 103, 104, 105, 106, 107, 108,
		109, 110, 111, 112, 113, 114, 115, 116, 117, 118,
		119, 120, 121, 122, 48, 49, 50, 51, 52, 53,
		54, 55, 56, 57
	};

	/// <summary>
	/// Reverse of EncodedData, indexed by character code; entries that no alphabet byte maps to
	/// stay 255.
	/// </summary>
	private static readonly byte[] DecodingMap = new byte[128];

	private static readonly string DefaultHashType = StringTable2.Lookup(-2077767570);

	private static readonly HashSet<string> HashTypes = new HashSet<string>
	{
		StringTable2.Lookup(-2077767579),
		StringTable2.Lookup(-2077767570),
		StringTable2.Lookup(-2077767524)
	};

	static PasswordHasher()
	{
		// Fill with 255 before the loop, so only the 64 alphabet codes get real indices.
		ByteArrayHelper.Fill(DecodingMap, byte.MaxValue);
		for (int i = 0; i < EncodedData.Length; i++)
		{
			DecodingMap[EncodedData[i]] = (byte)i;
		}
	}

	private static string ComputeHashOfModifiedKey(string hashType, byte[] baseModifiedKey, byte[] salt, int cost)
	{
		if (!HashTypes.Contains(hashType))
		{
			throw new ArgumentException(StringTable2.Lookup(-2076479481) + hashType + StringTable2.Lookup(-2077767541), StringTable2.Lookup(-2077767516));
		}
		byte[] array = KeyDeriver2.DeriveKey(baseModifiedKey, salt, cost);
		StringBuilder stringBuilder = new StringBuilder(60);
		stringBuilder.Append('$');
		stringBuilder.Append(hashType);
		stringBuilder.Append('$');
		// VerifyPassword reads the cost from positions 4 and 5 and expects '$' at 6, so the cost
		// field here must take exactly two characters.
		stringBuilder.Append((cost < 10) ? StringTable2.Lookup(-2076847721) + cost : cost.ToString());
		stringBuilder.Append('$');
		// Salt first, then hash: 16 salt bytes give 22 characters and the 24 derived bytes give
		// 31, which with the 7-character prefix makes the 60 that VerifyPassword requires.
		EncodeAndAppend(stringBuilder, salt);
		EncodeAndAppend(stringBuilder, array);
		return stringBuilder.ToString();
	}

	public static string HashPassword(char[] modifiedkey, byte[] salt, int cost)
	{
		return HashWithScheme(DefaultHashType, modifiedkey, salt, cost);
	}

	public static string HashWithScheme(string hashType, char[] modifiedkey, byte[] salt, int cost)
	{
		if (!HashTypes.Contains(hashType))
		{
			throw new ArgumentException(StringTable2.Lookup(-2076479481) + hashType + StringTable2.Lookup(-2077767541), StringTable2.Lookup(-2077767471));
		}
		if (modifiedkey == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077767474));
		}
		if (salt == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077767429));
		}
		if (salt.Length != 16)
		{
			throw new CipherException(StringTable2.Lookup(-2077767440) + salt.Length);
		}
		if (cost < 4 || cost > 31)
		{
			throw new ArgumentException(StringTable2.Lookup(-2077766894), StringTable2.Lookup(-2077766849));
		}
		byte[] bytes = TextConverter.CharsToUtf8Bytes(modifiedkey);
		// Keeps one byte more than the UTF-8 length, capped at 72: a 10-byte password gives 11
		// bytes, and a 100-byte one gives 72.
		int num = Math.Min(72, bytes.Length + 1);
		byte[] baseModifiedKey = ByteArrayHelper.CopyOf(bytes, num);
		// Both key buffers are cleared as soon as they are no longer needed, so the plaintext
		// bytes do not stay in these arrays.
		Array.Clear(bytes, 0, bytes.Length);
		string result = ComputeHashOfModifiedKey(hashType, baseModifiedKey, salt, cost);
		Array.Clear(baseModifiedKey, 0, baseModifiedKey.Length);
		return result;
	}

	public static bool VerifyPassword(string hashedkey, char[] modifiedkey)
	{
		if (hashedkey.Length != 60)
		{
			throw new CipherException(StringTable2.Lookup(-2077766860) + hashedkey.Length + StringTable2.Lookup(-2077766825));
		}
		if (hashedkey[0] != '$' || hashedkey[3] != '$' || hashedkey[6] != '$')
		{
			throw new ArgumentException(StringTable2.Lookup(-2077766790), StringTable2.Lookup(-2077766754));
		}
		string text = hashedkey.Substring(1, 2);
		if (!HashTypes.Contains(text))
		{
			throw new ArgumentException(StringTable2.Lookup(-2077766773) + text + StringTable2.Lookup(-2077766724), StringTable2.Lookup(-2077766708));
		}
		if (!int.TryParse(hashedkey.Substring(4, 2), out var result))
		{
			throw new ArgumentException(StringTable2.Lookup(-2077766663) + hashedkey.Substring(4, 2), StringTable2.Lookup(-2077766683));
		}
		if (result < 4 || result > 31)
		{
			throw new ArgumentException(StringTable2.Lookup(-2077766663) + result + StringTable2.Lookup(-2077767150));
		}
		if (modifiedkey == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077767118), StringTable2.Lookup(-2076297806));
		}
		// In a well-formed 60-character string the last '$' is at index 6, so the salt starts at 7
		// and ends before 60 - 31 = 29, giving the 22 characters DecodeBase64Text requires.
		int num = hashedkey.LastIndexOf('$') + 1;
		int num2 = hashedkey.Length - 31;
		byte[] salt = DecodeBase64Text(hashedkey.Substring(num, num2 - num));
		string computed = HashWithScheme(text, modifiedkey, salt, result);
		// Equal output means the same type, cost, salt and derived key, since HashWithScheme
		// rebuilds the whole string.
		return hashedkey.Equals(computed);
	}

	private static void EncodeAndAppend(StringBuilder builder, byte[] message)
	{
		// Only the two lengths this class encodes are accepted: 16 for the salt and 24 for the
		// derived key.
		if (message.Length != 24 && message.Length != 16)
		{
			throw new CipherException(StringTable2.Lookup(-2077767078) + message.Length + StringTable2.Lookup(-2077767101));
		}
		bool flag = false;
		if (message.Length == 16)
		{
			flag = true;
			// Grows 16 bytes to 18 so the 3-byte loop below runs 6 whole times.
			message = ByteArrayHelper.CopyOf(message, 18);
		}
		else
		{
			// This changes the caller's array; the last byte is zeroed before encoding.
			message[message.Length - 1] = 0;
		}
		MemoryStream memoryStream = new MemoryStream();
		// Each 3 bytes become four 6-bit indices: the top 6 bits of byte 0, then its low 2 bits
		// with the high 4 of byte 1, then the low 4 of byte 1 with the high 2 of byte 2, then the
		// low 6 of byte 2.
		for (int i = 0; i < message.Length; i += 3)
		{
			uint num = message[i];
			uint num2 = message[i + 1];
			uint num3 = message[i + 2];
			memoryStream.WriteByte(EncodedData[num >> 2]);
			memoryStream.WriteByte(EncodedData[(((int)num << 4) | ((int)num2 >> 4)) & 0x3F]);
			memoryStream.WriteByte(EncodedData[(((int)num2 << 2) | ((int)num3 >> 6)) & 0x3F]);
			memoryStream.WriteByte(EncodedData[(int)num3 & 0x3F]);
		}
		byte[] buffer = memoryStream.GetBuffer();
		int bufferLength = Convert.ToInt32(memoryStream.Length);
		// 18 salt bytes produce 24 characters, cut to 22; 24 key bytes produce 32, cut to 31.
		int lengthToAppend = (flag ? 22 : (bufferLength - 1));
		TextConverter.AppendBytes(builder, buffer, 0, lengthToAppend);
	}

	private static byte[] DecodeBase64Text(string message)
	{
		if (message.Length != 22)
		{
			throw new CipherException(StringTable2.Lookup(-2077767016) + message.Length + StringTable2.Lookup(-2077766979));
		}
		int i = 0;
		char[] array = new char[24];
		// The array holds 24 chars; the last two keep their default value so that decoding runs in
		// whole groups of 4.
		message.CopyTo(0, array, 0, 22);
		for (; i < 22; i++)
		{
			int num = Convert.ToInt32(array[i]);
			// Allows codes 46 to 122, except 58 to 64.
			if (num > 122 || num < 46 || (num > 57 && num < 65))
			{
				throw new ArgumentException(StringTable2.Lookup(-2077767001) + num, StringTable2.Lookup(-2077766928));
			}
		}
		MemoryStream memoryStream = new MemoryStream(16);
		// Six groups of 4 characters give 18 bytes, of which the first 16 are returned as the
		// salt.
		for (i = 0; i < 24; i += 4)
		{
			byte b = DecodingMap[array[i]];
			byte b2 = DecodingMap[array[i + 1]];
			byte b3 = DecodingMap[array[i + 2]];
			byte b4 = DecodingMap[array[i + 3]];
			memoryStream.WriteByte((byte)((b << 2) | (b2 >> 4)));
			memoryStream.WriteByte((byte)((b2 << 4) | (b3 >> 2)));
			memoryStream.WriteByte((byte)((b3 << 6) | b4));
		}
		return ByteArrayHelper.CopyOf(memoryStream.GetBuffer(), 16);
	}
}

internal sealed class SpacingAdjuster : INodeVisitor2
{
	/// <summary>
	/// Runs one visitor over the whole drawable; which nodes get AdjustHeight depends on Accept.
	/// </summary>
	internal static void Apply(Drawable drawable)
	{
		SpacingAdjuster obj = new SpacingAdjuster();
		drawable.Accept(obj);
	}

	public override void AdjustHeight(ShapeNode2 node)
	{
		// Only the height changes; the width stays, and the base call continues the visit.
		float num = node.GetMetrics().GetHeight();
		node.SetSize(new SizeF(node.GetSize().Width, num));
		base.AdjustHeight(node);
	}
}

internal static class CustomPropertyImporter
{
	internal static void ImportAll(Document3 document)
	{
		DocxReader customPropertiesNode = document.ReadPart(document.GetPartNames().CustomPropertiesPartName());
		// A second, alternative part name is tried only when the first read returns nothing and
		// the load settings use Strict compatibility.
		if (customPropertiesNode == null && document.GetDocumentData().GetLoadSettings().GetCompatMode() == CompatMode.Strict)
		{
			customPropertiesNode = document.ReadPart(PartNameTable.LookupPartName(BuiltInProperty.CustomProperties, false));
		}
		if (customPropertiesNode == null)
		{
			return;
		}
		CustomDocumentProperties customDocumentProperties = document.GetDocumentData().CustomDocumentProperties;
		// Each matching child goes to ReadCustomProperty, and any other element is skipped, so the
		// reader keeps moving forward.
		while (customPropertiesNode.MoveToNextChild(StringTable2.Lookup(-2076991697)))
		{
			if (customPropertiesNode.GetLocalName() == StringTable2.Lookup(-2076356636))
			{
				ReadCustomProperty(customDocumentProperties, customPropertiesNode);
			}
			else
			{
				customPropertiesNode.SkipToEnd();
			}
		}
	}

	private static void ReadCustomProperty(CustomDocumentProperties customDocumentProperties, DocxReader node)
	{
		string text = null;
		string arg = null;
		// Reads the element's attributes: two names are ignored, one gives the property name and
		// one gives the optional link target.
		while (node.HasAttributes())
		{
			string name = node.GetLocalName();
			if (name == StringTable2.Lookup(-2076357099) || name == StringTable2.Lookup(-2076357119))
			{
				continue;
			}
			if (name == StringTable2.Lookup(-2076914704))
			{
				text = node.GetValue();
			}
			else if (name == StringTable2.Lookup(-2076357057))
			{
				arg = node.GetValue();
			}
		}
		// A property without a usable name is dropped before any of its value children are read.
		if (!StringHelper.IsValid(text))
		{
			return;
		}
		// Each recognised value child adds a property under the same name with its own typed
		// value; unknown children are skipped.
		while (node.MoveToNextChild(StringTable2.Lookup(-2076356636)))
		{
			DocumentProperty documentProperty = null;
			string name2 = node.GetLocalName();
			if (name2 == StringTable2.Lookup(-2076734803))
			{
				documentProperty = customDocumentProperties.AddValue(text, node.ReadBoolOr(false));
			}
			else if (name2 == StringTable2.Lookup(-2076357074))
			{
				documentProperty = customDocumentProperties.AddValue(text, node.ReadInt());
			}
			else if (name2 == StringTable2.Lookup(-2076357083))
			{
				documentProperty = customDocumentProperties.AddValue(text, NumberFormatter3.ParseDouble(node.ReadText()));
			}
			else if (name2 == StringTable2.Lookup(-2076357028))
			{
				documentProperty = customDocumentProperties.AddValue(text, node.ReadTextNormalized(true));
			}
			else if (name2 == StringTable2.Lookup(-2076357041))
			{
				documentProperty = customDocumentProperties.AddValue(text, NumberFormatter3.ParseDateTime(node.ReadText()));
			}
			else
			{
				node.SkipToEnd();
			}
			// The link is applied to whichever property the branches above added.
			if (StringHelper.IsValid(arg) && documentProperty != null)
			{
				documentProperty.SetLink(arg);
			}
		}
	}
}
